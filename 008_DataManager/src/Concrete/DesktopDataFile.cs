using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using SelectConfiguration;

namespace DataManager.Concrete
{
    /// <summary>
    /// The desktop's local stores: files in the folder that the CustomDataPath setting names under
    /// the user's application data.
    /// </summary>
    public static class DesktopDataFile
    {
        public static string PathOf(string fileName)
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("CustomDataPath") + fileName;
        }

        /// <summary>
        /// A missing file gives the default value.
        /// </summary>
        public static T Read<T>(string fileName, T defaultValue)
        {
            string path = PathOf(fileName);
            if (!File.Exists(path))
            {
                return defaultValue;
            }
            using (var stream = File.OpenRead(path))
            {
                return (T)new BinaryFormatter().Deserialize(stream);
            }
        }

        public static void Write(string fileName, object value)
        {
            string path = PathOf(fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var stream = File.Open(path, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                new BinaryFormatter().Serialize(stream, value);
            }
        }
    }
}
