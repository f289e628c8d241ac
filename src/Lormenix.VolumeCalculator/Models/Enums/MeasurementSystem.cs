namespace Lormenix.VolumeCalculator.Models.Enums
{
    /// <summary>
    /// Saved as an int; 0 means no unit has been chosen.
    /// </summary>
    public enum MeasurementSystem
    {
        Default = 0,
        Metric,
        Imperial
    }
}
