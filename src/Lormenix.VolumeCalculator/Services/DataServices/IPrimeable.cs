/*
 * Declares Prime, a parameterless call for services that can be primed.
 */
namespace Lormenix.VolumeCalculator.Services.DataServices
{
    public interface IPrimeable
    {
        void Prime();
    }
}
