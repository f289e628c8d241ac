/*
 * Lists the two approval regions a Country can be assigned.
 */
namespace Lormenix.VolumeCalculator.Models.Enums
{
    public enum ApprovalRegion
    {
        Europe,
        NorthAmerica
    }
}
