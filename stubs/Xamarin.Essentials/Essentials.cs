// Stand-in for Xamarin.Essentials (the served net10.0 build throws NotImplementedInReferenceAssemblyException):
// preferences and the cache directory under the local application-data folder, the network state,
// and a browser that prints the address it would open.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    internal static class AppData
    {
        // Found again on each call, so it follows XDG_DATA_HOME.
        internal static string Folder(string name)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                Environment.SpecialFolderOption.Create), "Xamarin.Essentials", name);
            Directory.CreateDirectory(folder);
            return folder;
        }
    }

    public static class Preferences
    {
        private static string FilePath => Path.Combine(AppData.Folder("Preferences"), "preferences.json");

        private static Dictionary<string, string> Load() => File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        private static T Get<T>(string key, T defaultValue, Func<string, T> parse) =>
            Load().TryGetValue(key, out var value) ? parse(value) : defaultValue;

        private static void Store(string key, string value)
        {
            var values = Load();
            values[key] = value;
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
        }

        public static int Get(string key, int defaultValue) => Get(key, defaultValue, int.Parse);
        public static string Get(string key, string defaultValue) => Get(key, defaultValue, x => x);
        public static bool Get(string key, bool defaultValue) => Get(key, defaultValue, bool.Parse);

        public static void Set(string key, int value) => Store(key, value.ToString());
        public static void Set(string key, bool value) => Store(key, value.ToString());
        public static void Set(string key, string value) => Store(key, value);
    }

    public static class FileSystem
    {
        public static string CacheDirectory => AppData.Folder("Cache");
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public static class Connectivity
    {
        /// <summary>
        /// Only Internet or None come out here, from whether any non-loopback interface is up,
        /// unlike Xamarin.Essentials, which also reports Local and ConstrainedInternet.
        /// </summary>
        public static NetworkAccess NetworkAccess =>
            NetworkInterface.GetIsNetworkAvailable() ? NetworkAccess.Internet : NetworkAccess.None;
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri)
        {
            Console.WriteLine($"Browser opens {uri}");
            return Task.CompletedTask;
        }
    }
}
