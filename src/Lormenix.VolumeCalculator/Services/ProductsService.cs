/*
 * Joins product records with localised descriptions into Product models and publishes the list to
 * observers. Each of the two data services pushes its data through a subscription, and either push
 * calls UpdateResult. UpdateResult rebuilds the list only once both sets have arrived, then
 * notifies observers while holding a lock on the observer list. New subscribers get the latest
 * list at once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Lormenix.VolumeCalculator.DTOs;
using Lormenix.VolumeCalculator.Models;
using Lormenix.VolumeCalculator.Services.Caching;
using Lormenix.VolumeCalculator.Services.DataServices;

namespace Lormenix.VolumeCalculator.Services
{
    public class ProductsService : IProductsService
    {
        private readonly List<IObserver<IEnumerable<Product>>> _observers;

        private IEnumerable<ProductDto> _products;
        private IEnumerable<ProductDescriptionDto> _descriptions;

        private List<Product> _result;

        public ProductsService(IProductsDataService productsDataService, IProductDescriptionsDataService productDescriptionsDataService)
        {
            _observers = new List<IObserver<IEnumerable<Product>>>();

            productsDataService.Subscribe(products =>
            {
                // The list is materialised once so that UpdateResult's repeated description
                // lookups don't enumerate the source again.
                _products = products.ToList();
                UpdateResult();
            });

            productDescriptionsDataService.Subscribe(descriptions =>
            {
                _descriptions = descriptions.ToList();
                UpdateResult();
            });
        }

        private void UpdateResult()
        {
            // Nothing is built until both products and descriptions have arrived, whichever comes
            // first.
            if (_products == null || _descriptions == null) return;

            // The description language is the UI culture's two-letter code in upper case, for
            // example "de" becomes "DE". Products without a description in that language fall back
            // to "EN", and then to null.
            var languageIsoCode = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToUpper();
            _result = _products.Select(x => new Product
            {
                CountryIsoCode = x.CountryIsoCode,
                Name = x.Name,
                Type = x.Type,
                Description = _descriptions.FirstOrDefault(d => d.CustomerType == x.CustomerType && d.LanguageIsoCode == languageIsoCode)?.Description
                              ?? _descriptions.FirstOrDefault(d => d.CustomerType == x.CustomerType && d.LanguageIsoCode == "EN")?.Description, //'Fall back' to 'EN'
                Url = x.Url,
                Image = x.Image,
                VolumeML = x.VolumeML
            }).ToList();

            // The lock uses the same list that Subscribe locks, so notification and registration
            // do not interleave.
            lock (_observers)
            {
                foreach (var observer in _observers) observer.OnNext(_result);
            }
        }

        public IDisposable Subscribe(IObserver<IEnumerable<Product>> observer)
        {
            var unsubscriber = new Unsubscriber<IEnumerable<Product>>(_observers, observer);

            lock (_observers)
            {
                // A duplicate observer is not added again and is not replayed the current list.
                if (_observers.Contains(observer)) return unsubscriber;

                _observers.Add(observer);
            }

            // The current list is replayed outside the lock, so a new subscriber sees products
            // that were loaded before it subscribed.
            if (_result != null) observer.OnNext(_result);

            return unsubscriber;
        }
    }
}
