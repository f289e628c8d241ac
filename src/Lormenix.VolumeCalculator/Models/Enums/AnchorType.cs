/*
 * Lists the two anchor kinds, rebar and threaded rod.
 */
namespace Lormenix.VolumeCalculator.Models.Enums
{
    public enum AnchorType
    {
        Rebar,
        ThreadedRod
    }
}
