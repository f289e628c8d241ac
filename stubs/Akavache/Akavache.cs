// Stand-in for Akavache (not served by NuGet here): a persistent blob cache of one file a key under
// the local application-data folder, and the GetAndFetchLatest extension the app's data services use.
using System;
using System.IO;
using System.Reactive.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Akavache
{
    public interface IBlobCache
    {
        Task<byte[]> Get(string key);
        Task Insert(string key, byte[] data);
    }

    public static class Registrations
    {
        public static void Start(string applicationName) => BlobCache.ApplicationName = applicationName;
    }

    public static class BlobCache
    {
        public static string ApplicationName { get; set; }

        public static IBlobCache LocalMachine { get; } = new FileBlobCache();
    }

    internal class FileBlobCache : IBlobCache
    {
        // Found again on each call, so it follows XDG_DATA_HOME.
        private static string PathOf(string key)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                Environment.SpecialFolderOption.Create), BlobCache.ApplicationName ?? "Akavache", "BlobCache");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, Uri.EscapeDataString(key));
        }

        public async Task<byte[]> Get(string key)
        {
            var path = PathOf(key);
            return File.Exists(path) ? await File.ReadAllBytesAsync(path) : null;
        }

        public Task Insert(string key, byte[] data) => File.WriteAllBytesAsync(PathOf(key), data);
    }

    public static class JsonSerializationMixin
    {
        /// <summary>
        /// Yields the stored value when there is one, then the fetched one, which is stored when not null.
        /// </summary>
        public static IObservable<T> GetAndFetchLatest<T>(this IBlobCache cache, string key, Func<Task<T>> fetchFunc)
        {
            return Observable.Create<T>(async observer =>
            {
                var stored = await cache.Get(key);
                if (stored != null)
                    observer.OnNext(JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(stored)));

                var fetched = await fetchFunc();
                if (fetched != null)
                    await cache.Insert(key, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(fetched)));
                observer.OnNext(fetched);
                observer.OnCompleted();
            });
        }
    }
}
