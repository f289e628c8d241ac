/*
 * Checks the country and measurement-system settings. On the phone, picking the United States
 * locks units to imperial, switches the calculator to inch sizes and lasts into a new start; on a
 * SettingsViewModel built directly, a locked country forces its unit while an unlocked one keeps
 * the user's, and the country falls back from the stored code to GB to the first listed. Also
 * checks that CalculatorViewModel takes the stored country's unit and that FractionalConverter
 * reduces fractions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using Lormenix.VolumeCalculator.Models;
using Lormenix.VolumeCalculator.Models.Enums;
using Lormenix.VolumeCalculator.Services;
using Lormenix.VolumeCalculator.Services.DataServices;
using Lormenix.VolumeCalculator.ViewModels;
using Ninject;
using Xunit;

namespace Lormenix.VolumeCalculator.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ChosenCountrySetsTheImperialCalculatorAndLastsBetweenStarts()
        {
            var phone = PhoneSession.Accepted();
            phone.Run("tap", "toolbar item: Settings");

            // The United States is locked to imperial, so the system picker switches and greys
            // out.
            Assert.Contains("picker: Imperial [Metric | Imperial] (greyed out)", phone.Run("pick", "picker: United Kingdom", "United States"));
            var calculator = phone.Run("back");
            // Back on the calculator the drill sizes are now inch fractions and the depth entry
            // shows 2 3/8.
            Assert.Contains("picker: 7/16\" [7/16\" | 1/2\"]", calculator);
            Assert.Contains("entry: 2 3/8", calculator);
            phone.Run("type", "label: Quantity", "10", below: 1);
            var products = phone.Run("tap", "button: View Products");
            Assert.Contains("label: 7/16\n", products);
            // 7/16 in hole 2 3/8 in deep with fill 1.2: π × 5.556² × 60.325 × 1.2 ≈ 7021 mm³, 7.02
            // ml, which at 29.57 ml a US fluid ounce is 0.237 fl oz.
            Assert.Contains("label: 0.237 fl oz", products);
            Assert.DoesNotContain("Vinylester", products);

            // A new start on the same data folder opens on inch sizes, so the country choice was
            // stored.
            Assert.Contains("picker: 7/16\"", new PhoneSession().Screen);
        }

        /// <summary>
        /// The code is stored in a fresh data folder before the view model is built and OnAppearing
        /// runs.
        /// </summary>
        private static SettingsViewModel AppearedSettings(ICountriesDataService countries, string storedIsoCode)
        {
            TestSetup.NewDataFolder();
            var settings = new SettingsService();
            settings.SetCountryIsoCode(storedIsoCode);
            var viewModel = new SettingsViewModel(countries, settings);
            viewModel.OnAppearing();
            return viewModel;
        }

        private static void Pick(SettingsViewModel viewModel, string isoCode) =>
            viewModel.SelectedCountry = viewModel.Countries.Single(x => x.IsoCode == isoCode);

        private static void Pick(SettingsViewModel viewModel, MeasurementSystem system) =>
            viewModel.SelectedMeasurementSystem = viewModel.MeasurementSystems.Single(x => x.MeasurementSystem == system);

        [Fact]
        public void LockedCountryForcesItsUnitAndAnUnlockedOneKeepsTheUsers()
        {
            var viewModel = AppearedSettings(TestSetup.PrimedKernel().Get<ICountriesDataService>(), "GB");
            Pick(viewModel, MeasurementSystem.Imperial);

            // DE is not locked, so the user's Imperial stays and the picker stays enabled.
            Pick(viewModel, "DE");
            Assert.Equal((MeasurementSystem.Imperial, true), (viewModel.SelectedMeasurementSystem.MeasurementSystem, viewModel.MeasurementSystemsEnabled));

            Pick(viewModel, MeasurementSystem.Metric);
            // US is locked to imperial, so the user's Metric gives way and the picker is disabled.
            Pick(viewModel, "US");
            Assert.Equal((MeasurementSystem.Imperial, false), (viewModel.SelectedMeasurementSystem.MeasurementSystem, viewModel.MeasurementSystemsEnabled));
        }

        /// <summary>
        /// Publishes DE and US to each subscriber as it subscribes, so there is no GB to fall back
        /// on; Refresh and Prime do nothing.
        /// </summary>
        private class CountriesWithoutGB : ICountriesDataService
        {
            public IDisposable Subscribe(IObserver<IEnumerable<Country>> observer)
            {
                observer.OnNext(new[] { new Country { IsoCode = "DE" }, new Country { IsoCode = "US" } });
                return Disposable.Empty;
            }

            public void Refresh() { }
            public void Prime() { }
        }

        [Fact]
        public void CountryFallsBackFromTheStoredCodeToGBToTheFirst()
        {
            var countries = TestSetup.PrimedKernel().Get<ICountriesDataService>();
            Assert.Equal("DE", AppearedSettings(countries, "DE").SelectedCountry.IsoCode);
            // FR is not among the bundled countries, so GB is chosen.
            Assert.Equal("GB", AppearedSettings(countries, "FR").SelectedCountry.IsoCode);
            // With neither FR nor GB listed, the first country, DE, is chosen.
            Assert.Equal("DE", AppearedSettings(new CountriesWithoutGB(), "FR").SelectedCountry.IsoCode);
        }

        [Fact]
        public void CalculatorTakesTheCountrysUnitWhileNoneIsStored()
        {
            TestSetup.NewDataFolder();
            var kernel = TestSetup.PrimedKernel();
            kernel.Get<ISettingsService>().AcceptEULA();
            // Only a country is stored, no measurement system, so the calculator must take the US
            // unit and show inch values.
            kernel.Get<ISettingsService>().SetCountryIsoCode("US");
            var viewModel = kernel.Get<CalculatorViewModel>();

            viewModel.OnAppearing();

            Assert.Equal(("7/16\"", "7 1/2"), (viewModel.SelectedDrillDiameter.DisplayName, viewModel.EmbedmentDepthStr));
        }

        /// <summary>
        /// 0.5 is 8/16, reduced to 1/2; 2.97 × 16 = 47.52 rounds to 48/16, which carries to 3;
        /// -0.97 likewise gives -1; -1.5 keeps the sign on the whole number.
        /// </summary>
        [Theory]
        [InlineData(0.5, 16, "1/2")]
        [InlineData(2.97, 16, "3")]
        [InlineData(-0.97, 16, "-1")]
        [InlineData(-1.5, 16, "-1 1/2")]
        public void FractionsAreReducedAndCarryIntoTheWholeNumber(double value, int denominator, string fraction)
        {
            Assert.Equal(fraction, new FractionalConverter().ToFraction(value, denominator));
        }
    }
}
