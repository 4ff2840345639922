/*
 * Checks BBJson and its GlobalModule wrappers: objects written to JSON text and read back, numbers
 * written the same way in any culture, and which members are written at all. Save covers fields of
 * many kinds, a property and an ignored field; Shelf covers a static field, a byte-based enum, a
 * set and a property left out by name through the options.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Talmenix.Uno;
using UnityEngine;
using Xunit;

// Job 8: JSON text and values back.
public class BBJsonTests : UnoTest
{
    public class Save
    {
        public int level;
        public string name;
        public List<float> times;
        public Dictionary<string, bool> flags;
        public Vector3 pos;
        public DateTime when;
        public ChineseHoliday holiday;
        /// <summary>
        /// BBJsonIgnore keeps this field out of the text, so after the round trip it is null.
        /// </summary>
        [BBJsonIgnore] public string secret;
        /// <summary>
        /// Properties are written as well as fields, and this one comes last in the text, after all
        /// the fields.
        /// </summary>
        public int Coins { get; set; }
    }

    [Fact]
    public void ObjectsBecomeJsonAndComeBack()
    {
        var when = new DateTime(2024, 5, 1, 8, 30, 0, DateTimeKind.Local);
        var save = new Save
        {
            level = 3, name = "小\"猫\"", times = new List<float> { 1.25f, 2f }, flags = new Dictionary<string, bool> { { "a", true } },
            pos = new Vector3(1, 2.5f, -3), when = when, holiday = ChineseHoliday.元旦, secret = "x", Coins = 7,
        };
        var text = GlobalModule.ToJson(save);
        Assert.Equal("{\"level\":3,\"name\":\"\\u5c0f\\\"\\u732b\\\"\",\"times\":[1.25,2.0],\"flags\":{\"a\":true},"
            + "\"pos\":{\"x\":1.0,\"y\":2.5,\"z\":-3.0},\"when\":" + TimeUtil.ToTimeStamp(when) + ",\"holiday\":4,\"Coins\":7}", text);
        // With disableUnicodeString set, the Chinese characters are written as they are.
        Assert.Equal("\"小猫\"", BBJson.Serialize("小猫", new BBJsonOptions { disableUnicodeString = true }));

        var back = GlobalModule.FromJson<Save>(text);
        Assert.Equal((3, "小\"猫\"", 7, when, ChineseHoliday.元旦, new Vector3(1, 2.5f, -3)),
            (back.level, back.name, back.Coins, back.when, back.holiday, back.pos));
        Assert.Equal(new List<float> { 1.25f, 2f }, back.times);
        Assert.True(back.flags["a"]);
        Assert.Null(back.secret);
        // Untyped FromJson yields a node that can be converted later; the float written as 2.0
        // reads back as the double 2.0.
        Assert.Equal(2.0, GlobalModule.FromJson(text).AsDictionary()["times"].To<double[]>()[1]);
    }

    [Fact]
    public void NumbersAreJsonNumbersInAnyCulture()
    {
        var culture = CultureInfo.CurrentCulture;
        // This culture formats 1.5 with a decimal comma, yet the text must still hold 1.5.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // writes "1,5"
        try
        {
            var text = BBJson.Serialize(new object[] { 1.5f, 2.25, 1e20f, 3e-7, 10f, float.NaN, double.NegativeInfinity });
            // Very large and very small numbers are written in exponent form, and NaN and infinity
            // are written as strings, which Deserialize turns back into doubles.
            Assert.Equal("[1.5,2.25,1E+20,3E-07,10.0,\"NaN\",\"-Infinity\"]", text);
            Assert.Equal(new[] { 1.5, 2.25, 1e20, 3e-7, 10, double.NaN, double.NegativeInfinity }, BBJson.Deserialize(text).To<double[]>());
            // Even under this culture's own minus sign, the output uses an ASCII hyphen and a
            // decimal point.
            CultureInfo.CurrentCulture = new CultureInfo("sv-SE"); // a minus sign of its own (U+2212) and a decimal comma
            Assert.Equal("[-3,-1.5]", BBJson.Serialize(new object[] { -3, -1.5 }));
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    public enum Size : byte { Small, Big }
    public class Shelf
    {
        /// <summary>
        /// A static field is not written, as the expected text shows.
        /// </summary>
        public static int made = 5;
        public Size size = Size.Big;
        public HashSet<int> ids = new HashSet<int> { 1, 2 };
        public int Hidden { get; set; } = 9;
    }

    [Fact]
    public void SetsAndQueriesAreArraysAndOnlyInstanceMembersNotIgnoredAreWritten()
    {
        var options = new BBJsonOptions { ignoredNames = new List<string> { "Hidden" } };
        // Big is written as its number 1, the set as an array, and Hidden is dropped through
        // ignoredNames.
        Assert.Equal("{\"size\":1,\"ids\":[1,2]}", BBJson.Serialize(new Shelf(), options));
        Assert.Equal(new HashSet<int> { 3, 4 }, BBJson.Deserialize(BBJson.Serialize(new Shelf { ids = new HashSet<int> { 3, 4 } })).To<Shelf>().ids);
        // A LINQ query is written as an array of its results.
        Assert.Equal("[2,4]", BBJson.Serialize(new[] { 1, 2 }.Select(i => i * 2)));
    }
}
