/*
 * Observable, refreshable list of ProductDto records that can also be primed.
 */
using System.Collections.Generic;
using Lormenix.VolumeCalculator.DTOs;

namespace Lormenix.VolumeCalculator.Services.DataServices
{
    public interface IProductsDataService : IDataService<IEnumerable<ProductDto>>, IPrimeable
    {
    }
}
