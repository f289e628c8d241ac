using Lormenix.VolumeCalculator.Models.Enums;

namespace Lormenix.VolumeCalculator.Models
{
    /// <summary>
    /// A country the app sells in; rows are read from CSV by property name.
    /// </summary>
    public class Country
    {
        public string IsoCode { get; set; }
        public string DisplayName { get; set; }
        public ApprovalRegion ApprovalRegion { get; set; }
        public MeasurementSystem DefaultMeasurementSystem { get; set; }
        public bool MeasurementSystemLocked { get; set; }
    }
}
