using System.IO;

namespace Talmenix.Uno.AssetBundleManager
{
    public static class FileHelper
    {
        /// <summary>
        /// "a/b.c.prefab" gives "a/b.c"; a dot in a folder name is left alone.
        /// </summary>
        public static string GetPathWithoutExtension(string path)
        {
            int dot = path.LastIndexOf('.');
            return dot > path.LastIndexOfAny(new[] { '/', '\\' }) ? path.Substring(0, dot) : path;
        }

        /// <summary>
        /// Drops root from the front of path; a path outside root comes back unchanged.
        /// </summary>
        public static string AbsoluteToRelativePath(string root, string path)
        {
            return path.StartsWith(root) ? path.Substring(root.Length) : path;
        }

        /// <summary>
        /// MD5 of the file's contents, or "" when there is no such file.
        /// </summary>
        public static string GetMd5(string file)
        {
            if (!File.Exists(file)) return "";
            using (var stream = File.OpenRead(file))
                return System.Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(stream));
        }

        public static string ToMd5(byte[] bytes)
        {
            return BBFileUtil.GetMD5Hash(bytes);
        }
    }
}
