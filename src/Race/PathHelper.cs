using System.IO;

namespace Race
{
    public static class PathHelper
    {
        /// <summary>
        /// The writable full path of a file name, below the data folder.
        /// </summary>
        public static string GetFilePath(string name)
        {
            return Path.Combine(FileUtils.GetDataPath(), name);
        }
    }
}
