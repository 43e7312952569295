using System;
using System.IO;
using System.Security.Cryptography;

namespace FileReader
{
    /// <summary>
    /// Keeps the installed data and language files in step with the program's copies, and hashes
    /// downloaded files.
    /// </summary>
    public static class FileValidator
    {
        /// <summary>
        /// Copies the files of the source folder into the destination folder, which is created if
        /// needed. On the first run every file is copied; afterwards only files that are missing
        /// from the destination or older there than in the source.
        /// </summary>
        public static void EnsureDataFilesExist(string sourceDirectory, string destinationDirectory, bool firstRun)
        {
            if (!Directory.Exists(sourceDirectory))
            {
                return;
            }

            Directory.CreateDirectory(destinationDirectory);
            foreach (string source in Directory.GetFiles(sourceDirectory))
            {
                string destination = Path.Combine(destinationDirectory, Path.GetFileName(source));
                if (firstRun || !File.Exists(destination) || File.GetLastWriteTimeUtc(source) > File.GetLastWriteTimeUtc(destination))
                {
                    File.Copy(source, destination, true);
                }
            }
        }

        /// <summary>
        /// The SHA-1 hash of the file's bytes as upper-case hexadecimal.
        /// </summary>
        public static string GetSHA1Hash(string path)
        {
            using (var sha1 = SHA1.Create())
            using (var stream = File.OpenRead(path))
            {
                return BitConverter.ToString(sha1.ComputeHash(stream)).Replace("-", string.Empty);
            }
        }
    }
}
