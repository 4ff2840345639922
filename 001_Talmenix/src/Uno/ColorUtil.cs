/*
 * Converts Unity colors to and from packed 32-bit integers and hex strings, and compares packed
 * colors by channel distance. The Format enum picks the byte layout and must match on both sides
 * of a round trip. Color2Uint packs and Uint2Color unpacks. String2Color parses hex, then unpacks
 * through Uint2Color. The public UintColorSimilar splits both values by layout before the private
 * overload scores them.
 */
namespace Talmenix.Uno
{
    using System;
    using System.Globalization;
    using UnityEngine;

    public static class ColorUtil
    {
        /// <summary>
        /// Shifts each channel byte into place, and for RGB the alpha byte is dropped, leaving the
        /// top byte zero. Example: r=1, g=2, b=3, a=4 gives 0x04010203 as ARGB and 0x01020304 as
        /// RGBA.
        /// </summary>
        public static uint Color2Uint(
        Color32 color,
        Format format = Format.RGB)
        {
            if (format == Format.ARGB)
                return ((uint)color.a << 24) + ((uint)color.r << 16) + ((uint)color.g << 8) + color.b;
            else if (format == Format.RGBA)
                return ((uint)color.r << 24) + ((uint)color.g << 16) + ((uint)color.b << 8) + color.a;
            return ((uint)color.r << 16) + ((uint)color.g << 8) + color.b;
        }

        public static Color String2Color(
        string colorString,
        Format format = Format.RGB)
        {
            uint result = 0;
            // Strips a leading 0x or 0X, because the hex parse does not accept that prefix.
            if (colorString.Length > 1 && colorString[0] == '0' && (colorString[1] == 'X' || colorString[1] == 'x'))
                colorString = colorString.Substring(2);
            // Example: "0xFF8000" parses to 0xFF8000, which as RGB gives red 255, green 128, blue
            // 0 and alpha 255.
            if (uint.TryParse(colorString, NumberStyles.HexNumber, NumberFormatInfo.CurrentInfo, out result))
                return Uint2Color(result, format);
            throw new ArgumentException("colorString is not uint parsable!");
        }

        public static Color Uint2Color(
        uint colorUint,
        Format format = Format.RGB)
        {
            // Masks and shifts each byte back out, the inverse of Color2Uint for the same format.
            if (format == Format.ARGB)
            {
                uint a = (colorUint & 0xFF000000) >> 24;
                uint r = (colorUint & 0x00FF0000) >> 16;
                uint g = (colorUint & 0x0000FF00) >> 8;
                uint b = (colorUint & 0x000000FF);
                return new Color32((byte)r, (byte)g, (byte)b, (byte)a);
            }
            else if (format == Format.RGBA)
            {
                uint r = (colorUint & 0xFF000000) >> 24;
                uint g = (colorUint & 0x00FF0000) >> 16;
                uint b = (colorUint & 0x0000FF00) >> 8;
                uint a = (colorUint & 0x000000FF);
                return new Color32((byte)r, (byte)g, (byte)b, (byte)a);
            }


            {
                // RGB carries no alpha, so the top byte is ignored and the result is fully opaque.
                uint r = (colorUint & 0x00FF0000) >> 16;
                uint g = (colorUint & 0x0000FF00) >> 8;
                uint b = (colorUint & 0x000000FF);
                return new Color32((byte)r, (byte)g, (byte)b, (byte)0xff);
            }

        }

        public static bool UintColorSimilar(
        uint a,
        uint b,
        Format format,
        byte tolerance = 8)
        {
            // A larger tolerance gives a smaller limit: tolerance 8 yields 32, tolerance 16 yields
            // 16.
            int diff = 256 / tolerance;
            if (format == Format.ARGB)
            {
                // In ARGB alpha sits in the top byte, so red, green and blue are read from the
                // three lower bytes.
                uint rMask = 0xFF000000, gMask = 0x00FF0000, bMask = 0x0000FF00, aMask = 0x000000FF;
                uint ar = (a & gMask) >> 16, ag = (a & bMask) >> 8, ab = a & aMask, aa = (a & rMask) >> 24;
                uint br = (b & gMask) >> 16, bg = (b & bMask) >> 8, bb = b & aMask, ba = (b & rMask) >> 24;
                return UintColorSimilar(ar, ag, ab, aa, br, bg, bb, ba, diff);
            }
            else if (format == Format.RGBA)
            {
                uint rMask = 0xFF000000, gMask = 0x00FF0000, bMask = 0x0000FF00, aMask = 0x000000FF;
                uint ar = (a & rMask) >> 24, ag = (a & gMask) >> 16, ab = (a & bMask) >> 8, aa = a & aMask;
                uint br = (b & rMask) >> 24, bg = (b & gMask) >> 16, bb = (b & bMask) >> 8, ba = b & aMask;
                return UintColorSimilar(ar, ag, ab, aa, br, bg, bb, ba, diff);
            }
            else
            {
                uint rMask = 0x00FF0000, gMask = 0x0000FF00, bMask = 0x000000FF;
                uint ar = (a & rMask) >> 16, ag = (a & gMask) >> 8, ab = a & bMask;
                uint br = (b & rMask) >> 16, bg = (b & gMask) >> 8, bb = b & bMask;
                // Alpha is passed as zero for both colors, so it adds nothing to the distance.
                return UintColorSimilar(ar, ag, ab, 0, br, bg, bb, 0, diff);
            }
        }

        /// <summary>
        /// Sums the absolute per-channel differences and reports similar only when the total is
        /// strictly below diff. Example: red differing by 10 and blue by 15 gives 25, which counts
        /// as similar for diff 32.
        /// </summary>
        private static bool UintColorSimilar(
        uint ar, uint ag, uint ab, uint aa,
        uint br, uint bg, uint bb, uint ba,
        int diff)
        {
            // Each swap puts the larger value first so the unsigned subtractions below cannot wrap
            // around.
            if (ar < br)
            {
                var t = ar;
                ar = br;
                br = t;
            }
            if (ag < bg)
            {
                var t = ag;
                ag = bg;
                bg = t;
            }
            if (ab < bb)
            {
                var t = ab;
                ab = bb;
                bb = t;
            }
            if (aa < ba)
            {
                var t = aa;
                aa = ba;
                ba = t;
            }
            return (ar - br) + (ag - bg) + (ab - bb) + (aa - ba) < diff;
        }

        /// <summary>
        /// Names the byte order of a packed color from the high byte down; RGB leaves the top byte
        /// unused.
        /// </summary>
        public enum Format
        {
            RGBA = 0,
            ARGB = 1,
            RGB = 2,
        }
    }
}
