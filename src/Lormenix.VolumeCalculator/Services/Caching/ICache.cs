/*
 * Stores values under string keys and returns them typed by the caller.
 */
namespace Lormenix.VolumeCalculator.Services.Caching
{
    public interface ICache
    {
        void Add<T>(string key, T result);
        T Get<T>(string key);
    }
}
