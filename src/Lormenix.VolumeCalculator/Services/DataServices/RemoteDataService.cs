/*
 * Downloads a URL over HTTP and turns the body into a list of T with the injected stream
 * deserializer. It returns null instead of throwing when the URL is empty, the device lacks
 * internet access, or the request or parsing fails. Failures are reported to App Center Crashes
 * before the null is returned.
 */
using System;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Lormenix.VolumeCalculator.Services.DataServices
{
    public class RemoteDataService : IRemoteDataService
    {
        private readonly IStreamDeserializer _deserializer;

        public RemoteDataService(IStreamDeserializer deserializer)
        {
            _deserializer = deserializer;
        }

        public async Task<List<T>> GetListAsync<T>(string url)
        {
            if (string.IsNullOrEmpty(url))
                return null;

            // Any state other than full internet access, such as constrained or local-only, counts
            // as offline.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                return null;

            try
            {
                return _deserializer.DeserializeList<T>(await GetStream(url));
            }
            catch (Exception exception)
            {
                Crashes.TrackError(exception);
                return null;
            }
        }

        private async Task<Stream> GetStream(string url)
        {
            var handler = new HttpClientHandler();
            using (var client = new HttpClient(handler))
            {
                return await client.GetStreamAsync(url);
            }
        }
    }
}
