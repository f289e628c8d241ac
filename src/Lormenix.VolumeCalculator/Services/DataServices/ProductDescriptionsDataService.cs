/*
 * Supplies product description records. Refresh fetches the CSV at the "ProductDescriptionsUrl"
 * setting through the remote data service, and Prime reads the embedded product_descriptions.csv
 * with the stream deserializer. Results are passed on unchanged; the base class drops any null
 * from the remote side.
 */
using Akavache;
using Lormenix.VolumeCalculator.Configuration;
using Lormenix.VolumeCalculator.DTOs;
using Lormenix.VolumeCalculator.Models;
using Lormenix.VolumeCalculator.Services.Caching;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Lormenix.VolumeCalculator.Services.DataServices
{
    public class ProductDescriptionsDataService : CachingDataService<IEnumerable<ProductDescriptionDto>>, IProductDescriptionsDataService
    {
        private readonly IRemoteDataService _remoteDataService;
        private readonly IStreamDeserializer _streamDeserializer;

        /// <summary>
        /// The fixed key "product_descriptions.csv" is both the Akavache entry name and the
        /// embedded resource suffix, so renaming one means renaming the other.
        /// </summary>
        public ProductDescriptionsDataService(IRemoteDataService remoteDataService, IBlobCache cache, IStreamDeserializer streamDeserializer)
            : base(cache, "product_descriptions.csv")
        {
            _remoteDataService = remoteDataService;
            _streamDeserializer = streamDeserializer;
        }

        protected override async Task<IEnumerable<ProductDescriptionDto>> Get()
        {
            var url = AppSettingsManager.Settings["ProductDescriptionsUrl"];
            return await _remoteDataService.GetListAsync<ProductDescriptionDto>(url);
        }

        protected override IEnumerable<ProductDescriptionDto> DeserializeStream(Stream stream)
        {
            return _streamDeserializer.DeserializeList<ProductDescriptionDto>(stream);
        }
    }
}
