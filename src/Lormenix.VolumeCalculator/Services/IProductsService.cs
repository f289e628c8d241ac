/*
 * Observable source of Product lists, with no members of its own.
 */
using System;
using System.Collections.Generic;
using Lormenix.VolumeCalculator.Models;

namespace Lormenix.VolumeCalculator.Services
{
    public interface IProductsService : IObservable<IEnumerable<Product>>
    {
    }
}
