/*
 * Lists the four application types, from concrete to solid masonry.
 */
namespace Lormenix.VolumeCalculator.Models.Enums
{
    public enum ApplicationType
    {
        Concrete,
        HollowMasonry,
        PIR,
        SolidMasonry
    }
}
