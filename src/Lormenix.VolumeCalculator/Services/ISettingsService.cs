/*
 * Reads and saves the chosen measurement system and country code, and whether the licence
 * agreement has been accepted.
 */
using Lormenix.VolumeCalculator.Models.Enums;

namespace Lormenix.VolumeCalculator.Services
{
    public interface ISettingsService
    {
        MeasurementSystem GetMeasurementSystem();
        void SetMeasurementSystem(MeasurementSystem system);
        string GetCountryIsoCode();
        void SetCountryIsoCode(string isoCode);
        bool IsEULAAccepted();
        void AcceptEULA();
    }
}
