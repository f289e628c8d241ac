/*
 * Supplies product records, fetched from the CSV at the "ProductsUrl" setting or, when primed,
 * read from the embedded products.csv. Both paths go through the same CSV deserializer, so
 * ProductDto must match the column headers of each source.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Akavache;
using Lormenix.VolumeCalculator.Configuration;
using Lormenix.VolumeCalculator.DTOs;
using Lormenix.VolumeCalculator.Models;
using Lormenix.VolumeCalculator.Services.Caching;

namespace Lormenix.VolumeCalculator.Services.DataServices
{
    public class ProductsDataService : CachingDataService<IEnumerable<ProductDto>>, IProductsDataService
    {
        private readonly IRemoteDataService _remoteDataService;
        private readonly IStreamDeserializer _streamDeserializer;

        public ProductsDataService(IRemoteDataService remoteDataService, IBlobCache cache, IStreamDeserializer streamDeserializer) 
            : base(cache, "products.csv")
        {
            _remoteDataService = remoteDataService;
            _streamDeserializer = streamDeserializer;
        }

        protected override async Task<IEnumerable<ProductDto>> Get()
        {
            var url = AppSettingsManager.Settings["ProductsUrl"];
            // This returns null for a missing URL, no connectivity, or any download or parse
            // error; the base class keeps its previous value in that case.
            return await _remoteDataService.GetListAsync<ProductDto>(url);
        }

        protected override IEnumerable<ProductDto> DeserializeStream(Stream stream)
        {
            return _streamDeserializer.DeserializeList<ProductDto>(stream);
        }
    }
}
