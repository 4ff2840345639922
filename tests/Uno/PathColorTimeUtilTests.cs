/*
 * Checks the path joiner, conversions between hex strings, packed uints and Color, the
 * colour-closeness check, and Unix timestamp conversions in seconds and milliseconds.
 */
using System;
using Talmenix.Uno;
using UnityEngine;
using Xunit;

// Job 18: path, colour and time helpers.
public class PathColorTimeUtilTests : UnoTest
{
    [Fact]
    public void PathsAreJoinedWithSlashes()
    {
        // Backslashes become slashes, the empty piece is dropped, and the trailing slash on "d/"
        // is not doubled.
        Assert.Equal("a/b/c/d/e", UtilUniApi.BuildPath(@"a\b", "c", "", "d/", "e"));
        Assert.Equal("/root/x", PathUtil.Build("a", "/root", "x")); // a rooted piece starts over
        // A single piece comes back exactly as given, backslash included.
        Assert.Equal(@"a\b", PathUtil.Build(@"a\b"));
        Assert.Throws<ArgumentException>(() => PathUtil.Build("a", "b\0"));
    }

    [Fact]
    public void ColoursConvertBetweenHexUintAndColor()
    {
        // The "0x" prefix is accepted, and six digits are read as RGB with full alpha.
        Assert.Equal((Color)new Color32(255, 128, 0, 255), ColorUtil.String2Color("0xFF8000"));
        Assert.Equal((Color)new Color32(0x12, 0x34, 0x56, 0x78), ColorUtil.String2Color("12345678", ColorUtil.Format.RGBA));
        var c = new Color32(0x12, 0x34, 0x56, 0x78);
        // ARGB puts the alpha 0x78 in the top byte, ahead of 12 34 56.
        Assert.Equal(0x78123456u, ColorUtil.Color2Uint(c, ColorUtil.Format.ARGB));
        Assert.Equal(0x12345678u, ColorUtil.Color2Uint(c, ColorUtil.Format.RGBA));
        // The default format drops alpha and packs only R, G and B.
        Assert.Equal(0x123456u, ColorUtil.Color2Uint(c));
        Assert.Equal((Color)c, ColorUtil.Uint2Color(0x78123456, ColorUtil.Format.ARGB));
        Assert.Throws<ArgumentException>(() => ColorUtil.String2Color("nothex"));
        Assert.True(ColorUtil.UintColorSimilar(0x102030, 0x1A2035, ColorUtil.Format.RGB)); // 10 + 5 < 32
        // Only the last byte differs, by 0x50 minus 0x40, which is 16, and the threshold is
        // exclusive.
        Assert.False(ColorUtil.UintColorSimilar(0x10203040, 0x10203050, ColorUtil.Format.RGBA, 16)); // 16 apart, not under 16
    }

    [Fact]
    public void TimestampsAreUnixSeconds()
    {
        var t = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // The UTC instant is 1704067200 seconds after the Unix epoch, and the MS form adds three
        // zeros.
        Assert.Equal("1704067200", UtilUniApi.DateTimeToTimeStamp(t));
        Assert.Equal("1704067200000", UtilUniApi.DateTimeToTimeStampMS(t));
        Assert.Equal(t, UtilUniApi.DateTimeFromTimestamp("1704067200").ToUniversalTime());
        // The 999 extra milliseconds are dropped, so the result equals t. It is compared after
        // ToUniversalTime, so only the instant matters and not the zone the result comes back in.
        Assert.Equal(t, UtilUniApi.DateTimeFromTimestampMS("1704067200999").ToUniversalTime());
        Assert.Equal(t, UtilUniApi.DateTimeFromTimestampMS(1704067200999L).ToUniversalTime());
        Assert.Throws<ArgumentException>(() => UtilUniApi.DateTimeFromTimestamp("-1"));
    }
}
