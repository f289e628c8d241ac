/*
 * Supplies the list of approvals. A remote fetch reads the URL stored under "ApprovalsUrl" in app
 * settings and loads it through the remote data service. The bundled fallback is deserialized from
 * the embedded approvals.csv by the stream deserializer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Akavache;
using Lormenix.VolumeCalculator.Configuration;
using Lormenix.VolumeCalculator.Models;
using Lormenix.VolumeCalculator.Services.Caching;

namespace Lormenix.VolumeCalculator.Services.DataServices
{
    public class ApprovalsDataService : CachingDataService<IEnumerable<Approval>>, IApprovalsDataService
    {
        private readonly IRemoteDataService _remoteDataService;
        private readonly IStreamDeserializer _streamDeserializer;

        /// <summary>
        /// The key "approvals.csv" both names the Akavache entry and picks the embedded resource
        /// that Prime reads.
        /// </summary>
        public ApprovalsDataService(IRemoteDataService remoteDataService, IBlobCache cache, IStreamDeserializer streamDeserializer)
            : base(cache, "approvals.csv")
        {
            _remoteDataService = remoteDataService;
            _streamDeserializer = streamDeserializer;
        }

        protected override async Task<IEnumerable<Approval>> Get()
        {
            var url = AppSettingsManager.Settings["ApprovalsUrl"];
            // This is null when the URL is empty, there is no internet, or the download fails; the
            // base class then ignores it.
            return await _remoteDataService.GetListAsync<Approval>(url);
        }

        protected override IEnumerable<Approval> DeserializeStream(Stream stream)
        {
            return _streamDeserializer.DeserializeList<Approval>(stream);
        }
    }
}
