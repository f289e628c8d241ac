/*
 * Stores values as JSON text files in the platform cache directory, one file per key, and reads
 * them back by the same key. File names come from keys with colons removed, both slash kinds
 * turned into underscores and the text lowercased, so keys that differ only in case or in those
 * characters share one file.
 */
using Newtonsoft.Json;
using System.IO;
using System.Text;
using Xamarin.Essentials;

namespace Lormenix.VolumeCalculator.Services.Caching
{
    public class CacheDirectoryCache : ICache
    {
        public void Add<T>(string key, T result)
        {
            // Passing false overwrites, so each Add replaces the earlier contents for that key.
            using (var writer = new StreamWriter(GetFilename(key), false, Encoding.UTF8))
            {
                writer.WriteLine(JsonConvert.SerializeObject(result));
            }
        }

        public T Get<T>(string key)
        {
            var filename = GetFilename(key);
            // A missing file returns default(T), which is null for reference types, rather than
            // throwing.
            if (!File.Exists(filename))
                return default(T);

            using (var reader = new StreamReader(filename, Encoding.UTF8))
            {
                return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
            }
        }

        private string GetFilename(string key)
        {
            var sanitized = SanitizeKey(key);
            return Path.Combine(FileSystem.CacheDirectory, sanitized);
        }

        private string SanitizeKey(string key)
        {
            // For example, "Data:A/b" becomes "DataA/b", then "DataA_b", then "dataa_b".
            return key.Replace(":", "").Replace("\\", "_").Replace("/", "_").ToLower();
        }
    }
}
