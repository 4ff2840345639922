/*
 * Joins path segments into one string using forward slashes. Build folds the segments left to
 * right through Combine, which rejects null values and invalid characters. CombinePathNoCheck then
 * does the joining. Only Build converts backslashes.
 */
namespace Talmenix.Uno
{
    using System;

    public static class PathUtil
    {
        public static string Build(string path, params string[] paths)
        {
            if (path == null)
                throw new ArgumentNullException("path");
            if (paths == null)
                throw new ArgumentNullException("paths");
            // With no extra segments the path comes back as given, without the backslash
            // conversion.
            if (paths.Length == 0)
                return path;
            string str = path;
            for (int index = 0; index < paths.Length; ++index)
                str = PathUtil.Combine(str, paths[index]);
            // Example: Build("C:\\dir", "sub") combines to "C:\\dir/sub" and returns "C:/dir/sub".
            return str.Replace("\\", "/");
        }

        public static string Combine(string path1, string path2)
        {
            if (path1 == null)
                throw new ArgumentNullException("path1");
            if (path2 == null)
                throw new ArgumentNullException("path2");
            if (path1.Length == 0)
                return path2;
            if (path2.Length == 0)
                return path1;
            if (path1.IndexOfAny(System.IO.Path.GetInvalidPathChars()) != -1)
                throw new ArgumentException("Illegal characters in path1.");
            if (path2.IndexOfAny(System.IO.Path.GetInvalidPathChars()) != -1)
                throw new ArgumentException("Illegal characters in path2.");
            return PathUtil.CombinePathNoCheck(path1, path2);
        }

        private static string CombinePathNoCheck(string path1, string path2)
        {
            if (path2.Length == 0)
                return path1;
            if (path1.Length == 0)
                return path2;
            // A rooted second part replaces everything before it, so Build("a", "/x") yields "/x".
            if (System.IO.Path.IsPathRooted(path2))
                return path2;
            char ch = path1[path1.Length - 1];
            // A trailing directory or volume separator means no slash is added, which avoids
            // doubled separators.
            return ch == System.IO.Path.DirectorySeparatorChar || ch == System.IO.Path.AltDirectorySeparatorChar || ch == System.IO.Path.VolumeSeparatorChar ? path1 + path2 : path1 + "/" + path2;
        }
    }
}
