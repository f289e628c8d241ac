/*
 * Observable, refreshable list of product description DTOs that can also be primed.
 */
using System.Collections.Generic;
using Lormenix.VolumeCalculator.DTOs;

namespace Lormenix.VolumeCalculator.Services.DataServices
{
    public interface IProductDescriptionsDataService : IDataService<IEnumerable<ProductDescriptionDto>>, IPrimeable
    {
    }
}
