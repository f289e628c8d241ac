/*
 * Checks that the services CommonModule binds, primed from the data bundled with the app, publish
 * their lists to subscribers: countries named and ordered in the UI language, approvals with inch
 * sizes also held in millimetres, and products joined to descriptions in the UI language. Each
 * test sets CurrentUICulture, builds a fresh kernel, subscribes and then primes, so the captured
 * variables end up holding the last list published.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Lormenix.VolumeCalculator.IoC;
using Lormenix.VolumeCalculator.Models;
using Lormenix.VolumeCalculator.Models.Enums;
using Lormenix.VolumeCalculator.Services;
using Lormenix.VolumeCalculator.Services.DataServices;
using Ninject;
using Xunit;

namespace Lormenix.VolumeCalculator.Tests
{
    public class BundledDataTests
    {
        [Fact]
        public void BundledDataPrimesWithLocalisedSortedCountriesAndParsedApprovals()
        {
            // The German country names asserted below come from this UI culture.
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            var kernel = new StandardKernel(new CommonModule());
            IEnumerable<Country> countries = null;
            IEnumerable<Approval> approvals = null;
            // If nothing is published these stay null, and the Select and Single calls below then
            // throw instead of asserting.
            kernel.Get<ICountriesDataService>().Subscribe(x => countries = x);
            kernel.Get<IApprovalsDataService>().Subscribe(x => approvals = x);

            kernel.Get<ICountriesDataService>().Prime();
            kernel.Get<IApprovalsDataService>().Prime();

            // In German order "Vereinigte Staaten" comes before "Vereinigtes Königreich" because
            // the space after "Vereinigte" sorts before the "s".
            Assert.Equal(new[] { "Deutschland", "Vereinigte Staaten", "Vereinigtes Königreich" }, countries.Select(x => x.DisplayName));
            var us = countries.Single(x => x.IsoCode == "US");
            Assert.Equal((ApprovalRegion.NorthAmerica, MeasurementSystem.Imperial, true), (us.ApprovalRegion, us.DefaultMeasurementSystem, us.MeasurementSystemLocked));
            // 7/16 in is 7 / 16 × 25.4 = 11.1125 mm and the depth 60.325 mm is 2 3/8 in (2.375 ×
            // 25.4), so the display keeps the inch text while the MM fields hold the conversion.
            var approval = approvals.First(x => x.DrillDiameterDisplay == "7/16\"");
            Assert.Equal((ApplicationType.Concrete, AnchorType.ThreadedRod, "3/8\"", 11.1125, 60.325, 1.2),
                (approval.Application, approval.AnchorType, approval.Anchor, approval.DrillDiameterMM, approval.MinEmbedmentDepth, approval.FillFactor));
        }

        [Theory]
        [InlineData("de-DE", "Hochleistungsharz für gerissenen und ungerissenen Beton.")]
        [InlineData("fr-FR", "High-load resin for cracked and non-cracked concrete.")]
        public void ProductsServiceJoinsDescriptionsInTheUILanguageFallingBackToEnglish(string culture, string description)
        {
            // The fr-FR case expects the English text, the fallback when the UI language has no
            // description.
            CultureInfo.CurrentUICulture = new CultureInfo(culture);
            var kernel = new StandardKernel(new CommonModule());
            IEnumerable<Product> products = null;
            kernel.Get<IProductsService>().Subscribe(x => products = x);

            // IProductsService itself is never primed; the test expects it to publish the joined
            // list once these two data services have data.
            kernel.Get<IProductsDataService>().Prime();
            kernel.Get<IProductDescriptionsDataService>().Prime();

            var product = products.First(x => x.CountryIsoCode == "GB" && x.Type == "Epoxy");
            Assert.Equal((description, 410), (product.Description, product.VolumeML));
        }
    }
}
