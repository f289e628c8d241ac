/*
 * Takes a query through Search and publishes CalculatorResult values to its observers.
 */
using System;

namespace Lormenix.VolumeCalculator.Services
{
    public interface ICalculatorService : IObservable<CalculatorResult>
    {
        void Search(CalculatorQuery query);
    }
}
