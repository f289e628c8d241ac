/*
 * Plain record for one approval row: enum-typed region, measurement system, application and anchor
 * type, plus the drill diameter, an embedment depth range and a fill factor. ApprovalsDataService
 * reads rows of this shape from approvals.csv.
 */
using Lormenix.VolumeCalculator.Models.Enums;

namespace Lormenix.VolumeCalculator.Models
{
    public class Approval
    {
        public string DocumentRef { get; set; }
        public ApprovalRegion Region { get; set; }
        public MeasurementSystem MeasurementSystem { get; set; }
        public ApplicationType Application { get; set; }
        public string ProductType { get; set; }
        public AnchorType AnchorType { get; set; }
        public string Anchor { get; set; }
        /// <summary>
        /// The diameter in millimetres, with a separate text form kept for display.
        /// </summary>
        public double DrillDiameterMM { get; set; }
        public string DrillDiameterDisplay { get; set; }
        public double MinEmbedmentDepth { get; set; }
        public double MaxEmbedmentDepth { get; set; }
        public double FillFactor { get; set; }
    }
}
