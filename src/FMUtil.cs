using System.IO;
using LitJson;

namespace Assets.Scripts.Util
{
    /// <summary>
    /// File and JSON helpers.
    /// </summary>
    public static class FMUtil
    {
        public static bool JsonDataContainsKey(JsonData data, string key)
        {
            return data != null && data.IsObject && data.ContainsKey(key);
        }

        /// <summary>
        /// buffer is null when the file does not exist.
        /// </summary>
        public static void ReadFile(string path, out byte[] buffer)
        {
            buffer = File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        /// <summary>
        /// Creates the missing directory first.
        /// </summary>
        public static void WriteFile(byte[] bytes, string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bytes);
        }
    }
}
