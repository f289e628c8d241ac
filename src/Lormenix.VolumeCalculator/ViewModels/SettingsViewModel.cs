/*
 * Lets the user pick a country and a measurement system, and saves both to the settings service
 * when the page disappears. OnAppearing selects the stored measurement system and subscribes to
 * the country list. On each push, if the current country is missing from the new list, a country
 * is chosen again: first the stored ISO code, then "GB", then the first country. Selecting a
 * country updates the measurement choice, and a country that locks its measurement system disables
 * the picker and forces its default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Lormenix.VolumeCalculator.Models;
using Lormenix.VolumeCalculator.Models.Enums;
using Lormenix.VolumeCalculator.Resx;
using Lormenix.VolumeCalculator.Services;
using Lormenix.VolumeCalculator.Services.DataServices;
using Xamarin.Forms;

namespace Lormenix.VolumeCalculator.ViewModels
{
    public class SettingsViewModel : BaseViewModel
    {
        private readonly ICountriesDataService _countryService;
        private readonly ISettingsService _settingsService;

        private IDisposable _countriesUnsubscribe;

        private List<Country> _countries;
        private Country _selectedCountry;
        private List<MeasurementSystemItem> _measurementSystems;
        private MeasurementSystemItem _selectedMeasurementSystem;
        private bool _measurementSystemsEnabled;

        public List<Country> Countries
        {
            get => _countries;
            set => SetProperty(ref _countries, value);
        }

        public Country SelectedCountry
        {
            get => _selectedCountry;
            // The callback passed to SetProperty ties each country change to the measurement
            // system rules in UpdateMeasurementSystems.
            set => SetProperty(ref _selectedCountry, value, () => { UpdateMeasurementSystems(value); });
        }

        public List<MeasurementSystemItem> MeasurementSystems
        {
            get => _measurementSystems;
            set => SetProperty(ref _measurementSystems, value);
        }

        public MeasurementSystemItem SelectedMeasurementSystem
        {
            get => _selectedMeasurementSystem;
            set => SetProperty(ref _selectedMeasurementSystem, value);
        }

        public bool MeasurementSystemsEnabled
        {
            get => _measurementSystemsEnabled;
            set => SetProperty(ref _measurementSystemsEnabled, value);
        }

        public SettingsViewModel(ICountriesDataService countryService, ISettingsService settingsService)
        {
            _countryService = countryService;
            _settingsService = settingsService;

            Title = AppResources.Settings_LblSettings;

            // Only two options exist. Items compare by measurement system, so a selection found by
            // lookup matches the list entry.
            _measurementSystems = new List<MeasurementSystemItem>
                {new MeasurementSystemItem(AppResources.Calc_PkrUnit_Metric, MeasurementSystem.Metric), new MeasurementSystemItem(AppResources.Calc_PkrUnit_Imperial, MeasurementSystem.Imperial)};

            _countries = new List<Country>();
        }

        public void OnAppearing()
        {
            var measurementSystem = _settingsService.GetMeasurementSystem();
            // This stays null if the stored value matches neither item.
            SelectedMeasurementSystem = _measurementSystems.FirstOrDefault(x => x.MeasurementSystem == measurementSystem);

            _countriesUnsubscribe = _countryService.Subscribe(countries =>
            {
                Countries = countries.ToList();

                // An existing selection is kept as long as the new list still contains it.
                if (SelectedCountry == null || !Countries.Contains(SelectedCountry))
                {
                    var isoCode = _settingsService.GetCountryIsoCode();
                    var country = Countries.FirstOrDefault(x => x.IsoCode == isoCode);
                    if (country == null)
                        country = Countries.FirstOrDefault(x => x.IsoCode == "GB") ?? Countries.First();

                    SelectedCountry = country;
                }
            });
        }

        public void OnDisappearing()
        {
            // Both a measurement system and a country need to be selected by now, because their
            // values are read without null checks.
            _settingsService.SetMeasurementSystem(_selectedMeasurementSystem.MeasurementSystem);
            _settingsService.SetCountryIsoCode(SelectedCountry.IsoCode);

            if (_countriesUnsubscribe != null)
            {
                _countriesUnsubscribe.Dispose();
                _countriesUnsubscribe = null;
            }
        }

        private void UpdateMeasurementSystems(Country country)
        {
            // A null country leaves the measurement settings untouched.
            if (country == null) return;
            // A locked country disables the measurement picker.
            MeasurementSystemsEnabled = !country.MeasurementSystemLocked;

            // The user's choice is kept unless nothing is selected yet or the country is locked.
            // For example, Imperial stays selected for an unlocked country, but a locked country
            // replaces it with that country's default.
            if (_selectedMeasurementSystem == null || country.MeasurementSystemLocked)
                SelectedMeasurementSystem =
                    _measurementSystems.FirstOrDefault(x => x.MeasurementSystem == country.DefaultMeasurementSystem);
        }

        /// <summary>
        /// A picker entry that pairs a display name with a measurement system.
        /// </summary>
        public class MeasurementSystemItem
        {
            public string DisplayName { get; }
            public MeasurementSystem MeasurementSystem { get; }

            public MeasurementSystemItem(string displayName, MeasurementSystem measurementSystem)
            {
                DisplayName = displayName;
                MeasurementSystem = measurementSystem;
            }

            /// <summary>
            /// Equality ignores DisplayName, so two items with different labels but the same system
            /// are equal. GetHashCode uses the same enum value, keeping the two consistent.
            /// </summary>
            protected bool Equals(MeasurementSystemItem other)
            {
                return MeasurementSystem == other.MeasurementSystem;
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                if (ReferenceEquals(this, obj)) return true;
                // The exact type must match, so an instance of a subclass never equals a base
                // instance.
                if (obj.GetType() != GetType()) return false;

                return Equals((MeasurementSystemItem)obj);
            }

            public override int GetHashCode()
            {
                return (int)MeasurementSystem;
            }
        }
    }
}
