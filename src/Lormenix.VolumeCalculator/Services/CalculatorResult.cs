/*
 * Carries a calculator query together with its AnchorML value and the list of result items
 * produced for it.
 */
using System.Collections.Generic;

namespace Lormenix.VolumeCalculator.Services
{
    public class CalculatorResult
    {
        public CalculatorQuery Query { get; set; }
        public double AnchorML { get; set; }
        public List<CalculatorResultItem> Items { get; set; }

        public CalculatorResult()
        {
            // Items starts empty, not null, so callers can add to it right away.
            Items = new List<CalculatorResultItem>();
        }
    }
}
