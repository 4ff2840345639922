/*
 * Checks that XMLDataDispose and BinDataDispose write an object to a file and read it back. Each
 * test works in its own temporary folder, which Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UtilityTools;
using Xunit;

// Job 72: file save (XMLDataDispose, BinDataDispose).
public class DataDisposeTests : UtilityTest
{
    public class Save
    {
        public string Name;
        public List<int> Scores;
    }

    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own folder.
    /// </summary>
    readonly string dir = Directory.CreateTempSubdirectory("dispose").FullName;

    /// <summary>
    /// Deletes the folder with its files before the base clean-up runs.
    /// </summary>
    public override void Dispose()
    {
        Directory.Delete(dir, true);
        base.Dispose();
    }

    [Fact]
    public void AnObjectWrittenIsReadBackInBothForms()
    {
        foreach (IDataDispose form in new IDataDispose[] { new XMLDataDispose(), new BinDataDispose() })
        {
            // The file is named after the form so the two files do not overwrite each other.
            var path = Path.Combine(dir, form.GetType().Name);
            // A non-ASCII name and a list check that both text and collections survive the round
            // trip.
            form.Write(path, new Save { Name = "小明", Scores = new List<int> { 3, 9 } });
            var back = form.Read<Save>(path);
            Assert.Equal("小明", back.Name);
            Assert.Equal(new[] { 3, 9 }, back.Scores);
        }
    }

    // The XML reader refuses a document type, so a file cannot pull in entities.
    [Fact]
    public void XmlReadRefusesADocumentType()
    {
        var path = Path.Combine(dir, "dtd.xml");
        File.WriteAllText(path, "<?xml version=\"1.0\"?><!DOCTYPE Save [<!ENTITY e \"x\">]><Save><Name>&e;</Name></Save>");
        // Any exception type passes here, and only a successful read fails the test.
        Assert.ThrowsAny<Exception>(() => new XMLDataDispose().Read<Save>(path));
    }
}
