/*
 * Handle returned by CachingDataService.Subscribe that removes one observer from the shared list
 * when disposed, locking the same list object the service locks. Disposing it more than once does
 * no harm, because it removes only while the observer is present.
 */
using System;
using System.Collections.Generic;

namespace Lormenix.VolumeCalculator.Services.Caching
{
    internal class Unsubscriber<T> : IDisposable
    {
        private readonly List<IObserver<T>> _observers;
        private readonly IObserver<T> _observer;

        internal Unsubscriber(List<IObserver<T>> observers, IObserver<T> observer)
        {
            _observers = observers;
            _observer = observer;
        }

        public void Dispose()
        {
            lock (_observers)
            {
                if (_observers.Contains(_observer))
                {
                    _observers.Remove(_observer);
                }
            }
        }
    }
}
