/*
 * Reads and writes whole files as byte arrays in Unity's persistent data folder. A missing file is
 * reported by returning false with null data rather than by throwing. Saving takes a full path and
 * overwrites any existing file.
 */
using System.IO;
using UnityEngine;

namespace Race
{
    /// <summary>
    /// Files in the writable data folder; a relative path is taken below GetDataPath().
    /// </summary>
    public static class FileUtils
    {
        public static string GetDataPath()
        {
            return Application.persistentDataPath;
        }

        public static bool TryGetFileBytes(string path, out byte[] data)
        {
            // A rooted path is used as given; a relative path like "save.dat" resolves under the
            // persistent data folder.
            string full = Path.IsPathRooted(path) ? path : Path.Combine(GetDataPath(), path);
            if (File.Exists(full))
            {
                data = File.ReadAllBytes(full);
                return true;
            }
            data = null;
            return false;
        }

        public static void SaveDataToFile(byte[] data, string fullPath)
        {
            string dir = Path.GetDirectoryName(fullPath);
            // A bare file name has an empty directory part, so no folder is created for it.
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllBytes(fullPath, data);
        }
    }
}
