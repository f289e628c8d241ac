/*
 * Pairs a drill diameter in millimetres with the text shown for it.
 */
namespace Lormenix.VolumeCalculator.Models
{
    public class DrillDiameter 
    {
        public string DisplayName { get; set; }
        public double DiameterMM { get; set; }
    }
}
