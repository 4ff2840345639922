/*
 * String helpers for strict enum parsing, spacing characters apart, replacing a range, turning
 * paths into file URLs, searching with a chosen comparison and MD5 hashing.
 */
using System;
using System.Text;
using Talmenix.Uno;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Talmenix {
    public static class StringExtension {
        public static T ToEnum<T>(this string value, T defaultValue = default) {
            if (value == null) {
                return defaultValue;
            }

            var exist = false;
            // Only an exact, case-sensitive match with a declared name is accepted, so numeric
            // strings such as "1", which Enum.Parse would take, return defaultValue.
            foreach (string name in Enum.GetNames(typeof(T))) {
                if (value == name) {
                    exist = true;
                    break;
                }
            }

            if (!exist) {
                return defaultValue;
            }

            var enumValue = (T) Enum.Parse(typeof(T), value);
            if (enumValue == null) {
                return defaultValue;
            }

            return enumValue;
        }

        public static string AddSplit(this string value, char separator = ' ') {
            if (value == null) {
                return null;
            }

            var result = "";
            for (var i = 0; i < value.Length; i++) {
                result += value[i];
                // A separator goes after a character only when neither it nor its neighbours are
                // separators and it is not the last character. For example, "abc" becomes "a b c",
                // while "a b" stays "a b".
                if (value[i] != separator && (i == 0 || value[i - 1] != separator) &&
                    (i == value.Length - 1 || value[i + 1] != separator) && i != value.Length - 1) {
                    result += separator;
                }
            }

            return result;
        }

        public static string Replace(this string value, int startIndex, int length, string replacement) {
            // Example: "hello".Replace(1, 3, "X") keeps "h", drops "ell" and returns "hXo"; a
            // range past the end throws ArgumentOutOfRangeException.
            return value.Substring(0, startIndex) + replacement + value.Substring(startIndex + length);
        }

        [Obsolete("请使用FileProtocol属性")]
        public static string FileProtol => FileProtocol;

        public static string FileProtocol {
            get {
                return "file://";
            }
        }

        public static string ToWWWUrl(this string path) {
            if (!path.Contains("://")) {
                path = FileProtol + path;
            }

            path = path.Replace('\\', '/').Replace("\\\\", "/");

            return path;
        }

        public static bool Contains(this string source, string value, StringComparison comparisonType) {
            // An empty value is found at index 0, so it always counts as contained.
            return source.IndexOf(value, comparisonType) >= 0;
        }

        /// <summary>
        /// 对当前字符传生成 MD5。UTF8 编码。
        /// </summary>
        /// <returns></returns>
        public static string ToMD5String(this string str) {
            // A null str throws ArgumentNullException from Encoding.GetBytes before any hashing.
            return BBFileUtil.GetMD5Hash(Encoding.UTF8.GetBytes(str));
        }
    }
}
