using System.IO;

namespace CytaVan.Utils
{
    /// <summary>
    /// Files of the game under a folder.
    /// </summary>
    public static class IOSystem
    {
        public static bool IsFileExist(string folder, string fileName)
        {
            return File.Exists(Path.Combine(folder, fileName));
        }

        public static void CreateDirectory(string folder)
        {
            Directory.CreateDirectory(folder);
        }
    }
}
