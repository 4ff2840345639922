/*
 * Tests the resumable sectioned file, which writes into piece files beside the target. A new
 * stream on the same path picks up the pieces an earlier one left. GenerateRequestRange gives the
 * inclusive byte range still to fetch from a position, and MergeToDisk joins the pieces into the
 * target.
 */
using System;
using System.IO;
using System.Linq;
using Talmenix.Uno.Downloading;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Job 27: the resumable sectioned file (SectionedFileStream, its debug drawer).
public class SectionedFileStreamTests : GameTest
{
    /// <summary>
    /// Each byte equals its index, so a byte in the wrong place fails the compare.
    /// </summary>
    static readonly byte[] Data = Enumerable.Range(0, 100).Select(i => (byte)i).ToArray();
    static string File_ => Path.Combine(Application.persistentDataPath, "big.bin");
    static string[] Pieces => Directory.GetFiles(Application.persistentDataPath, "big.bin+*");

    [Fact]
    public void InterruptedDownloadResumesFromItsPieceAndMerges()
    {
        using (var s = new SectionedFileStream(File_, 100))
        {
            // With nothing held, the range from 0 is the whole file, 0 to 99 inclusive.
            Assert.Equal(Tuple.Create(0L, 99L), s.GenerateRequestRange(0));
            s.Position = 0;
            s.Write(Data, 0, 30);   // the connection drops after 30 bytes
        }
        using (var s = new SectionedFileStream(File_, 100))
        {
            // The second stream finds the 30 bytes kept in the first one's piece.
            Assert.Equal(Tuple.Create(30L, 99L), s.GenerateRequestRange(0));
            s.Position = 30;
            s.Write(Data, 30, 70);
            var back = new byte[100];
            s.Position = 0;
            Assert.Equal(100, s.Read(back, 0, 100));
            Assert.Equal(Data, back);
            s.MergeToDisk(true);
        }
        Assert.Equal(Data, File.ReadAllBytes(File_));
        // After the merge, no piece files are left.
        Assert.Empty(Pieces);
    }

    [Fact]
    public void FarRequestsOpenPiecesReadsStopAtHolesAndDeleteClearsThem()
    {
        var drawer = new GameObject("drawer").AddComponent<SectionedFileStreamDebugDrawer>();
        using (var s = new SectionedFileStream(File_, 100) { SmallestSectionGap = 10, Debugger = drawer })
        {
            Assert.Equal(Tuple.Create(50L, 99L), s.GenerateRequestRange(50));
            s.Position = 50;
            s.Write(Data, 50, 10);
            Assert.Equal(Tuple.Create(0L, 49L), s.GenerateRequestRange(0));   // before the first piece
            s.Position = 0;
            s.Write(Data, 0, 20);
            // 75 is 15 bytes past the data ending at 60, more than the gap of 10.
            Assert.Equal(Tuple.Create(75L, 99L), s.GenerateRequestRange(75)); // far past the data: a piece of its own
            // 25 is only 5 bytes past the first piece's end at 20, so that piece continues up to
            // 49, just before the piece at 50.
            Assert.Equal(Tuple.Create(20L, 49L), s.GenerateRequestRange(25)); // near: the first piece goes on
            Assert.Throws<Exception>(() => s.Write(90, Data, 0, 5));          // no piece holds 90

            s.Position = 0;
            // The read stops at 20 because bytes 20 to 49 are a hole.
            Assert.Equal(20, s.Read(new byte[40], 0, 40));
            Assert.True(s.HasData(55));
            // The piece at 50 holds 50 to 59, so 60 is not held.
            Assert.False(s.HasData(60));
            Player.Run(3.1f);   // the drawer draws the pieces each frame and changes its label mode on a timer
            NoExceptionLogged();
            Assert.NotEqual(SectionedFileStreamDebugDrawer.TextMode.Index, drawer.textMode);
        }
        // The pieces at 0, 50 and 75 stay on disk after the stream is disposed, until Delete
        // removes them.
        Assert.Equal(3, Pieces.Length);
        SectionedFileStream.Delete(File_);
        Assert.Empty(Pieces);
    }
}
