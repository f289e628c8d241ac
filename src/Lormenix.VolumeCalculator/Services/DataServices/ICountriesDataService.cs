/*
 * Observable, refreshable list of Country models that can also be primed.
 */
using System.Collections.Generic;
using Lormenix.VolumeCalculator.Models;

namespace Lormenix.VolumeCalculator.Services.DataServices
{
    public interface ICountriesDataService : IDataService<IEnumerable<Country>>, IPrimeable
    {
    }
}
