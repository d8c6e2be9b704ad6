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

        /// <summary>
        /// Writes the text to the file, or adds it at the end when append is set. With
        /// createDirectory the file's folder is made first when it is missing.
        /// </summary>
        public static void SaveStrings(string folder, string fileName, string data, bool append, bool createDirectory)
        {
            string path = Path.Combine(folder, fileName);
            if (createDirectory)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
            }
            if (append)
            {
                File.AppendAllText(path, data);
            }
            else
            {
                File.WriteAllText(path, data);
            }
        }

        /// <summary>
        /// The file's text, or null when there is no such file.
        /// </summary>
        public static string ReadStrings(string folder, string fileName)
        {
            string path = Path.Combine(folder, fileName);
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        /// <summary>
        /// Writes the bytes to the file, or adds them at the end when append is set. With
        /// createDirectory the file's folder is made first when it is missing.
        /// </summary>
        public static void SaveBytes(string folder, string fileName, ref byte[] bytes, bool append, bool createDirectory)
        {
            string path = Path.Combine(folder, fileName);
            if (createDirectory)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
            }
            using (FileStream stream = new FileStream(path, append ? FileMode.Append : FileMode.Create))
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }
    }
}
