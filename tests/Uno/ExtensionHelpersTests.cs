/*
 * Checks the extension helpers on strings, enums, dictionaries, streams, RectTransform, Image,
 * Unity objects and UnityWebRequest. The web test serves a temporary folder from a local server on
 * the port that Server.Start returns, and its finally block stops the server and deletes the
 * folder.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using GameServer;
using Talmenix;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// Job 1: the extension helpers.
public class ExtensionHelpersTests : UnoTest
{
    enum Fruit { [Description("苹果")] Apple, Pear }

    [Fact]
    public void StringEnumAndDictionaryHelpersGiveTheirValues()
    {
        Assert.Equal(Fruit.Pear, "Pear".ToEnum<Fruit>());
        // Input that matches no name falls back to the given default.
        Assert.Equal(Fruit.Apple, "pear".ToEnum(Fruit.Apple)); // names match case-sensitively
        Assert.Equal(Fruit.Apple, "1".ToEnum(Fruit.Apple)); // numbers are not names
        Assert.Equal(Fruit.Pear, ((string)null).ToEnum(Fruit.Pear));
        Assert.Equal("苹果", Fruit.Apple.GetDescription());
        // Without a Description attribute, the member's name is returned.
        Assert.Equal("Pear", Fruit.Pear.GetDescription());
        // GetLength counts the enum's members, which are Apple and Pear.
        Assert.Equal(2, Fruit.Pear.GetLength());

        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", "abc".ToMD5String());
        Assert.Equal("file://C:/data/a b.txt", @"C:\data\a b.txt".ToWWWUrl());
        Assert.Equal("http://h/x", "http://h/x".ToWWWUrl());
        // A space is put between characters, but the one already there is not doubled.
        Assert.Equal("a b c", "ab c".AddSplit());
        // Two characters from index 1, "bc", are replaced by "X".
        Assert.Equal("aXdef", "abcdef".Replace(1, 2, "X"));

        var dict = new Dictionary<string, int>();
        Assert.Equal(5, dict.Get("k", 5));
        Assert.Equal(5, dict["k"]); // reading stores the default
        dict.Set("k", 6);
        Assert.Equal(6, dict.Get("k", 5));

        var ms = new MemoryStream();
        ms.WriteString("é");
        // The character é is written as its two UTF-8 bytes and nothing else.
        Assert.Equal(new byte[] { 0xC3, 0xA9 }, ms.ToArray()); // UTF-8, no byte order mark
    }

    [Fact]
    public void UnityObjectHelpersChangeTheObjects()
    {
        var a = new GameObject("a", typeof(RectTransform)).GetComponent<RectTransform>();
        var b = new GameObject("b", typeof(RectTransform)).GetComponent<RectTransform>();
        a.SetAnchoredX(3); a.SetAnchoredY(4); a.SetWidth(30); a.SetHeight(40);
        a.pivot = new Vector2(0, 1);
        // CopyFrom copies the anchored position, the size and the pivot.
        b.CopyFrom(a);
        Assert.Equal(new Vector2(3, 4), b.anchoredPosition);
        Assert.Equal(new Vector2(30, 40), b.sizeDelta);
        Assert.Equal(new Vector2(0, 1), b.pivot);

        var image = new GameObject("img", typeof(Image)).GetComponent<Image>();
        // Given three values, SetColor sets alpha to 1.
        image.SetColor(1, 0.5f, 0);
        Assert.Equal(new Color(1, 0.5f, 0, 1), image.color);

        var copy = image.DoInstantiate(image.gameObject);
        Assert.Equal("img", copy.name); // no "(Clone)"
        copy.GetComponent<Image>().DestoryGameObject(); // a script takes its whole object
        Player.Step();
        // After the step, the destroyed copy compares equal to null through Unity's equality,
        // while the original image remains.
        Assert.True(copy == null);
        Assert.False(image == null);
    }

    [Fact]
    public void WebRequestHelpersReadTheResponse()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(dir, "a.txt"), "hello");
        int port = Server.Start(dir);
        try
        {
            var ok = UnityWebRequest.Get($"http://127.0.0.1:{port}/a.txt");
            var missing = UnityWebRequest.Get($"http://127.0.0.1:{port}/none.txt");
            ok.SendWebRequest(); missing.SendWebRequest();
            Assert.True(Player.RunUntil(() => ok.isDone && missing.isDone, 5));
            // "hello" is 5 bytes long. A request with no error gives an empty string, a missing
            // Last-Modified header gives MinValue, and the 404 status appears in the missing
            // file's error text.
            Assert.Equal(5, ok.GetContentLength());
            Assert.Equal("", ok.GetDownloadError());
            Assert.Equal(System.DateTime.MinValue, ok.GetLastModified()); // the server sends none
            Assert.Contains("404", missing.GetDownloadError());
        }
        finally { Server.Stop(); Directory.Delete(dir, true); }
    }
}
