/*
 * Writes a double as fraction text for the given denominator.
 */
namespace Lormenix.VolumeCalculator.Services
{
    public interface IFractionalConverter
    {
        string ToFraction(double value, int denominator);
    }
}
