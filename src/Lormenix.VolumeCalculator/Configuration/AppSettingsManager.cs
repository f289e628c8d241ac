/*
 * Gives the app read-only access to the embedded JSON settings through one lazily created shared
 * instance, looked up by key name.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;

namespace Lormenix.VolumeCalculator.Configuration
{
    /// <summary>
    /// Reads the embedded appsettings.json once; a missing key gives null.
    /// </summary>
    public class AppSettingsManager
    {
        private static AppSettingsManager _instance;
        private readonly Dictionary<string, string> _settings;

        private AppSettingsManager()
        {
            var resource = "Lormenix.VolumeCalculator.Configuration.appsettings.json";
            // The resource name is the default namespace, folder and file joined by dots; if
            // nothing matches, the stream is null and the StreamReader constructor throws.
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource))
            using (var reader = new StreamReader(stream))
            {
                _settings = JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.ReadToEnd());
            }
        }

        public static AppSettingsManager Settings => _instance ?? (_instance = new AppSettingsManager());

        public string this[string name] => _settings.TryGetValue(name, out var value) ? value : null;
    }
}
