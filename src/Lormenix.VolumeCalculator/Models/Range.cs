/*
 * An integer lower and upper bound, with no check that Min ≤ Max.
 */
namespace Lormenix.VolumeCalculator.Models
{
    public class Range
    {
        public int Min { get; set; }
        public int Max { get; set; }
    }
}
