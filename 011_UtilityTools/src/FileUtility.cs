/*
 * Writes and copies first create the destination folder, so missing parent folders don't make them
 * fail. Size is 0 for an absent file, and folders open through the platform's URL handler.
 */
using System.IO;
using UnityEngine;

namespace UtilityTools
{
    public static class FileUtility
    {
        /// <summary>
        /// Creates the folder that will hold the file at filePath.
        /// </summary>
        public static void CreateDirectory(string filePath)
        {
            var directory = Path.GetDirectoryName(filePath);
            // A bare file name has no folder part, so nothing is created; an existing folder is
            // left as it is.
            if (!string.IsNullOrEmpty(directory)) Directory.CreateDirectory(directory);
        }

        public static void WriteAllBytes(string path, byte[] bytes)
        {
            CreateDirectory(path);
            File.WriteAllBytes(path, bytes);
        }

        public static void Copy(string sourcePath, string destPath, bool overwrite)
        {
            CreateDirectory(destPath);
            File.Copy(sourcePath, destPath, overwrite);
        }

        public static long GetFileSize(string path)
        {
            return File.Exists(path) ? new FileInfo(path).Length : 0;
        }

        public static void OpenDirectory(string path)
        {
            Application.OpenURL("file://" + path);
        }
    }
}
