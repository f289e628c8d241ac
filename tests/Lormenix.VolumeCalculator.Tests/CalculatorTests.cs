using System;
using System.Globalization;
using System.Linq;
using System.Web;
using Lormenix.VolumeCalculator.Models.Enums;
using Lormenix.VolumeCalculator.Services;
using Lormenix.VolumeCalculator.ViewModels;
using Newtonsoft.Json;
using Ninject;
using Xunit;

namespace Lormenix.VolumeCalculator.Tests
{
    public class CalculatorTests
    {
        private static CalculatorQuery GBQuery(string anchor = "M10") => new CalculatorQuery
        {
            Region = ApprovalRegion.Europe, MeasurementSystem = MeasurementSystem.Metric, Application = ApplicationType.Concrete,
            AnchorType = AnchorType.ThreadedRod, Anchor = anchor, DrillDiameter = 12, EmbedmentDepth = 60,
            Quantity = 100, WasteFactor = 0.15, CountryIsoCode = "GB"
        };

        [Fact]
        public void ViewProductsListsTheCartridgesTheJobNeeds()
        {
            // Accepted uses a clean data folder and accepts the licence, leaving the calculator
            // page showing.
            var phone = PhoneSession.Accepted();
            // below: 1 acts on the view one line under the Quantity label, its entry.
            phone.Run("type", "label: Quantity", "100", below: 1);

            var products = phone.Run("tap", "button: View Products");

            // 12 mm, 60 mm deep, fill 1.2: 8.14 ml an anchor; 100 anchors over 410 ml and 300 ml, less 15 %.
            Assert.Contains("=== 2 Results ===", products);
            Assert.Contains("label: 8.14 ml", products);
            // The pattern needs the cartridge count two lines under the product name, so each
            // count is tied to its own product.
            Assert.Matches("Lormenix Epoxy 410\\n.*\\n.*label: 3 Cartridges", products);
            Assert.Matches("Lormenix Vinylester 300\\n.*\\n.*label: 4 Cartridges", products);

            phone.Run("back");
            // Hollow masonry leaves a single product, and it is not the Epoxy one.
            phone.Run("pick", "picker: Concrete", "Hollow Masonry");
            products = phone.Run("tap", "button: View Products");
            Assert.Contains("=== 1 Result ===", products);
            Assert.DoesNotContain("Epoxy", products);
        }

        [Fact]
        public void SearchRoundsCartridgesUpAfterFillAndWasteForTheCountryOnly()
        {
            // PrimedKernel primes all four data services from the bundled files, so Search has
            // approvals and products without a download.
            var calculator = TestSetup.PrimedKernel().Get<ICalculatorService>();
            CalculatorResult result = null;
            calculator.Subscribe(x => result = x);

            calculator.Search(GBQuery());

            // Radius 6 mm: π × 36 × 60 × 1.2 ≈ 8143 mm³, about 8.143 ml, checked to nine decimals.
            Assert.Equal(Math.PI * 36 * 60 * 1.2 / 1000, result.AnchorML, 9);
            // 100 anchors take about 814 ml, which alone would round up to 2 and 3 cartridges; the
            // expected 3 and 4 show the 15 % waste applied before rounding up, and only GB
            // products appear.
            Assert.Equal(new[] { ("GB", 410, 3), ("GB", 300, 4) },
                result.Items.Select(x => (x.Product.CountryIsoCode, x.Product.VolumeML, x.RequiredQuantity)));
        }

        [Fact]
        public void ProductsPageShowsItsFirstResultInTheQuerysUnit()
        {
            var viewModel = TestSetup.PrimedKernel().Get<ProductsViewModel>();
            viewModel.OnAppearing();
            // SearchQuery takes the query as URL-encoded JSON, so it is serialised and encoded
            // here.
            viewModel.SearchQuery = HttpUtility.UrlEncode(JsonConvert.SerializeObject(GBQuery()));

            viewModel.LoadItemsCommand.Execute(null);

            // The 8.143 ml is shown to two decimals in the query's metric unit.
            Assert.Equal(("8.14", "ml"), (viewModel.AnchorVolume, viewModel.AnchorVolumeLbl));
        }

        [Fact]
        public void SearchWithoutApprovalsThrowsAndStillNotifiesObservers()
        {
            var calculator = TestSetup.PrimedKernel().Get<ICalculatorService>();
            CalculatorResult result = null;
            calculator.Subscribe(x => result = x);

            // No approval exists for M99, so Search throws, yet the observer has already been
            // handed a result with this query and no items.
            var error = Assert.Throws<ArgumentException>(() => calculator.Search(GBQuery("M99")));

            Assert.Equal("No Approvals Found!", error.Message);
            Assert.Equal("M99", result.Query.Anchor);
            Assert.Empty(result.Items);
        }

        [Fact]
        public void CascadeKeepsAChoiceStillOfferedAndTakesTheFirstOtherwise()
        {
            var phone = PhoneSession.Accepted();
            // M12 is picked first; solid masonry offers only M8 and M10, so the choice falls to
            // the first, M8.
            phone.Run("pick", "picker: M10", "M12");

            Assert.Contains("picker: M8 [M8 | M10]", phone.Run("pick", "picker: Concrete", "Solid Masonry"));

            phone.Run("pick", "picker: M8", "M10");
            // M10 is offered for hollow masonry too, so it is kept instead of being reset to M8.
            var screen = phone.Run("pick", "picker: Solid Masonry", "Hollow Masonry");
            Assert.Contains("picker: M10 [M8 | M10]", screen);
            Assert.Contains("picker: 16 mm [16 mm | 18 mm]", screen);
        }

        [Fact]
        public void DepthIsClampedIntoTheNewRange()
        {
            var phone = PhoneSession.Accepted();
            // 150 mm lies above hollow masonry's range of 85 to 130 mm, so the switch clamps it to
            // 130.
            phone.Run("slide", "slider: 60", "150");

            var screen = phone.Run("pick", "picker: Concrete", "Hollow Masonry");
            Assert.Contains("entry: 130 mm", screen);
            Assert.Contains("slider: 130 (from 85 to 130)", screen);

            // 120 lies inside the concrete range, which held 150 before, so switching back keeps
            // it unchanged.
            phone.Run("slide", "slider: 130", "120");
            Assert.Contains("entry: 120 mm", phone.Run("pick", "picker: Hollow Masonry", "Concrete"));
        }

        [Fact]
        public void ViewProductsNeedsAWholeQuantityAboveZero()
        {
            var phone = PhoneSession.Accepted();
            // Zero, empty and a decimal each leave the button greyed out; only the whole number 10
            // enables it.
            foreach (var quantity in new[] { "0", "", "1.5" })
                Assert.Contains("button: View Products (greyed out)", phone.Run("type", "label: Quantity", quantity, below: 1));
            Assert.DoesNotContain("greyed out", phone.Run("type", "label: Quantity", "10", below: 1));
        }
    }
}
