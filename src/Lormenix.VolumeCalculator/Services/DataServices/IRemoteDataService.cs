/*
 * Fetches a list of T from a URL as an awaitable task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lormenix.VolumeCalculator.Services.DataServices
{
    public interface IRemoteDataService
    {
        Task<List<T>> GetListAsync<T>(string url);
    }
}
