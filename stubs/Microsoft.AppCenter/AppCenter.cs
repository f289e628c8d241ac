// Stand-in for the App Center SDK (not served by NuGet here): writes each call to standard error
// and sends nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    /// <summary>
    /// The secret is ignored here, unlike App Center, which configures the app with it before it
    /// starts the services.
    /// </summary>
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
            Console.Error.WriteLine($"AppCenter.Start: {string.Join(", ", services.Select(x => x.Name))}");
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            var text = properties == null ? "" : string.Join(", ", properties.Select(x => $"{x.Key}={x.Value}"));
            Console.Error.WriteLine($"Analytics.TrackEvent: {name} {text}");
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception)
        {
            Console.Error.WriteLine($"Crashes.TrackError: {exception.GetType().Name}: {exception.Message}");
        }
    }
}
