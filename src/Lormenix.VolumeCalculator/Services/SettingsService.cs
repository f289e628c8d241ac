/*
 * Reads and writes user preferences through Xamarin.Essentials Preferences: the measurement system
 * stored as an int, the chosen country ISO code, and whether the EULA was accepted.
 */
using System.Globalization;
using Lormenix.VolumeCalculator.Models.Enums;
using Xamarin.Essentials;

namespace Lormenix.VolumeCalculator.Services
{
    public class SettingsService : ISettingsService
    {
        public MeasurementSystem GetMeasurementSystem()
        {
            // When nothing is stored, this is 0, which is the MeasurementSystem member with value
            // 0.
            int value = Preferences.Get("MeasurementSystem", 0);
            return (MeasurementSystem) value;
        }

        public void SetMeasurementSystem(MeasurementSystem system)
        {
            Preferences.Set("MeasurementSystem", (int)system);
        }

        public string GetCountryIsoCode()
        {
            // Until a country is chosen, this returns the device region's two-letter code without
            // storing it.
            return Preferences.Get("CountryIsoCode", RegionInfo.CurrentRegion.TwoLetterISORegionName);
        }

        public void SetCountryIsoCode(string isoCode)
        {
            Preferences.Set("CountryIsoCode", isoCode);
        }

        public bool IsEULAAccepted()
        {
            return Preferences.Get("EULAAccepted", false);
        }

        public void AcceptEULA()
        {
            Preferences.Set("EULAAccepted", true);
        }
    }
}
