/*
 * Observable, refreshable list of Approval models that can also be primed.
 */
using System.Collections.Generic;
using Lormenix.VolumeCalculator.Models;

namespace Lormenix.VolumeCalculator.Services.DataServices
{
    public interface IApprovalsDataService : IDataService<IEnumerable<Approval>>, IPrimeable
    {
    }
}
