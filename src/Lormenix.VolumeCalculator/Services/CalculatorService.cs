/*
 * Works out how many cartridges of each matching product a set of anchors needs, and pushes the
 * outcome to observers. Approvals and products are cached from the two data services'
 * subscriptions. Search filters the cached approvals by the query and derives the adhesive volume
 * per anchor from the hole size and a fill factor. It then divides the total for all anchors by
 * each product's usable volume. The result is stored and sent to observers in a finally block, so
 * observers also get a result when the search throws, and a new subscriber receives the last
 * stored result straight away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AppCenter.Analytics;
using Lormenix.VolumeCalculator.Models;
using Lormenix.VolumeCalculator.Models.Enums;
using Lormenix.VolumeCalculator.Services.Caching;
using Lormenix.VolumeCalculator.Services.DataServices;

namespace Lormenix.VolumeCalculator.Services
{
    /// <summary>
    /// DrillDiameter and EmbedmentDepth are in millimetres: they are compared with DrillDiameterMM
    /// and divided by 25.4 for inch display. WasteFactor is a fraction that is subtracted from 1.
    /// </summary>
    public class CalculatorQuery
    {
        public ApprovalRegion Region { get; set; }
        public MeasurementSystem MeasurementSystem { get; set; }
        public ApplicationType Application { get; set; }
        public AnchorType AnchorType { get; set; }
        public string Anchor { get; set; }
        public double EmbedmentDepth { get; set; }
        public double DrillDiameter { get; set; }
        public int Quantity { get; set; }
        public double WasteFactor { get; set; }
        public string CountryIsoCode { get; set; }
    }

    public class CalculatorResultItem
    {
        public Product Product { get; set; }
        public int RequiredQuantity { get; set; }
        /// <summary>
        /// Zero and one take the singular label and anything larger takes the plural, so 3 gives "3
        /// " followed by the plural cartridge text.
        /// </summary>
        public string RequiredQuantityText => RequiredQuantity <= 1 ? $"{RequiredQuantity} {Resx.AppResources.Prods_LblCartridge}" : $"{RequiredQuantity} {Resx.AppResources.Prods_LblCartridges}";
    }

    public class CalculatorService : ICalculatorService
    {
        /// <summary>
        /// Observers are notified at the end of every Search and are removed through the
        /// Unsubscriber returned by Subscribe.
        /// </summary>
        private readonly List<IObserver<CalculatorResult>> _observers;

        /// <summary>
        /// Both caches hold whatever the data services last published, and they are replaced on
        /// each push.
        /// </summary>
        private IEnumerable<Approval> _approvals;
        private IEnumerable<Product> _products;

        /// <summary>
        /// Holds the last published result, which Subscribe replays to new observers.
        /// </summary>
        private CalculatorResult _result;

        public CalculatorService(IProductsService productsService, IApprovalsDataService approvalsService)
        {
            _observers = new List<IObserver<CalculatorResult>>();

            productsService.Subscribe(products => { _products = products; });
            approvalsService.Subscribe(approvals => { _approvals = approvals; });
        }

        public void Search(CalculatorQuery query)
        {
            // A new result holding only the query is created first, so a failing search still
            // publishes the query it was run for.
            _result = new CalculatorResult
            {
                Query = query
            };

            try
            {
                // The 0.001 tolerance absorbs floating-point error. For example, an approval with
                // a depth range of 60–120 accepts depths from 59.999 to 120.001.
                var approvals = _approvals.Where(x => x.Region == query.Region 
                                                    && x.MeasurementSystem == query.MeasurementSystem
                                                    && x.Application == query.Application 
                                                    && x.AnchorType == query.AnchorType
                                                    && x.Anchor == query.Anchor
                                                    && Math.Abs(x.DrillDiameterMM - query.DrillDiameter) <= 0.001
                                                    && x.MinEmbedmentDepth - 0.001 <= query.EmbedmentDepth 
                                                    && x.MaxEmbedmentDepth + 0.001 >= query.EmbedmentDepth).ToList();

                if (!approvals.Any())
                {
                    // The exception leaves Search, but the finally block still notifies observers
                    // before it does.
                    throw new ArgumentException("No Approvals Found!");
                }

                // The matched approvals must share one fill factor, because two distinct values
                // make SingleOrDefault throw.
                var fillFactor = approvals.Select(x => x.FillFactor).Distinct().SingleOrDefault();
                
                var productTypes = approvals.Select(x => x.ProductType).Distinct().ToList();
                // Only products sold in the query's country and of a type named by a matched
                // approval are offered.
                var products = _products.Where(x => query.CountryIsoCode == x.CountryIsoCode && productTypes.Contains(x.Type)).ToList();

                // Cylinder volume π·r²·h in cubic millimetres. For example, a 10 mm drill at 100
                // mm depth gives π·25·100 ≈ 7854 mm³.
                var volPerAnchorMM = Math.PI * Math.Pow(query.DrillDiameter / 2, 2) * query.EmbedmentDepth;
                // The fill factor scales the volume, and dividing by 1000 turns mm³ into ml. A
                // fill factor of 1.5 turns 7854 mm³ into about 11.78 ml.
                var anchorVolume = (volPerAnchorMM * fillFactor) / 1000;

                // A waste factor of 0.1 leaves 0.9 of each cartridge usable.
                var usageFactor = 1 - query.WasteFactor;

                _result.AnchorML = anchorVolume;
                _result.Items = products.Select(x =>
                {
                    var productUsableVol = x.VolumeML * usageFactor;

                    var totalRequiredVol = anchorVolume * query.Quantity;

                    // Rounds up to whole cartridges. For example, 10 anchors × 11.78 ml = 117.8
                    // ml, and a 300 ml cartridge at 0.9 has 270 ml usable, so 117.8 / 270 ≈ 0.44
                    // becomes 1 cartridge.
                    var requiredQty = (int) Math.Ceiling(totalRequiredVol / productUsableVol);
                    return new CalculatorResultItem
                    {
                        Product = x,
                        RequiredQuantity = requiredQty
                    };
                }).ToList();

                // The analytics event is sent only when the search gets this far without throwing.
                Analytics.TrackEvent("Product Search", new Dictionary<string, string>
                {
                    { "Application", query.Application.ToString() },
                    { "AnchorType", query.AnchorType.ToString() },
                    { "Anchor", query.Anchor },
                    { "EmbedmentDepth", query.EmbedmentDepth.ToString() },
                    { "DrillDiameter", query.DrillDiameter.ToString() },
                    { "NumAnchors", query.Quantity.ToString() },
                    { "WasteFactor", query.WasteFactor.ToString() },
                    { "CountryIsoCode", query.CountryIsoCode },
                    { "NumResults", _result.Items.Count.ToString() }
                });
            }
            finally
            {
                // This runs on both success and failure.
                foreach (var observer in _observers) observer.OnNext(_result);
            }
        }

        /// <summary>
        /// A duplicate observer gets a new unsubscriber but is not added twice, and it is not
        /// replayed the last result.
        /// </summary>
        public IDisposable Subscribe(IObserver<CalculatorResult> observer)
        {
            var unsubscriber = new Unsubscriber<CalculatorResult>(_observers, observer);

            if (_observers.Contains(observer)) return unsubscriber;

            _observers.Add(observer);

            if (_result != null) observer.OnNext(_result);

            return unsubscriber;
        }
    }
}
