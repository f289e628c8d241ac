/*
 * Observable source of T that can be told to Refresh its data.
 */
using System;

namespace Lormenix.VolumeCalculator.Services.DataServices
{
    public interface IDataService<T> : IObservable<T>
    {
        void Refresh();
    }
}
