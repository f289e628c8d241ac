/*
 * Base class for data services that hold one value of type T, fetch it through Akavache and push
 * each new value to subscribed observers. Refresh uses GetAndFetchLatest, so observers can be
 * notified twice: once with the cached entry and once with the result of the subclass's Get. Prime
 * loads a bundled embedded resource named after the cache key through DeserializeStream, so
 * observers get a value before any fetch. New subscribers are sent the latest value at once if
 * there is one.
 */
using Akavache;
using Lormenix.VolumeCalculator.Services.DataServices;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Lormenix.VolumeCalculator.Services.Caching
{
    public abstract class CachingDataService<T> : IDataService<T>, IPrimeable
    {
        private readonly IBlobCache _cache;
        private readonly string _cacheKey;
        private readonly List<IObserver<T>> _observers;
        private T _result;

        protected abstract Task<T> Get();
        protected abstract T DeserializeStream(Stream stream);

        protected CachingDataService(IBlobCache cache, string cacheKey)
        {
            _cache = cache;
            _cacheKey = cacheKey;
            _observers = new List<IObserver<T>>();
        }

        public void Refresh()
        {
            _cache.GetAndFetchLatest(_cacheKey, () => Get()).Subscribe(result =>
            {
                // A null result, as the remote service gives when offline or on error, is dropped
                // so the last good value stays.
                if (result == null)
                    return;

                _result = result;

                // The same list object is locked by Subscribe and Unsubscriber, since all three
                // touch it.
                lock (_observers)
                {
                    foreach (var observer in _observers)
                    {
                        observer.OnNext(_result);
                    }
                }
            });
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            // The handle is built even for an observer already in the list, so disposing either
            // handle removes the single registration.
            var unsubscriber = new Unsubscriber<T>(_observers, observer);
            lock (_observers)
            {
                if (_observers.Contains(observer))
                    return unsubscriber;

                _observers.Add(observer);
            }

            // Replays the current value so a late subscriber does not have to wait for the next
            // Refresh.
            if (_result != null)
                observer.OnNext(_result);

            return unsubscriber;
        }

        public void Prime()
        {
            var assembly = Assembly.GetExecutingAssembly();
            // For example, ApprovalsDataService resolves to
            // "Lormenix.VolumeCalculator.Resources.Cache.approvals.csv".
            var resource = "Lormenix.VolumeCalculator.Resources.Cache." + _cacheKey;

            using (var stream = assembly.GetManifestResourceStream(resource))
            {
                _result = DeserializeStream(stream);

                foreach (var observer in _observers)
                {
                    observer.OnNext(_result);
                }
            }
        }
    }
}
