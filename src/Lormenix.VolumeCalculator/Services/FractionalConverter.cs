/*
 * Formats a number as a whole part plus a fraction over the given denominator, rounding the
 * fractional part to the nearest step and reducing it. For example, 0.4375 over 16 becomes "7/16".
 */
using System;

namespace Lormenix.VolumeCalculator.Services
{
    public class FractionalConverter : IFractionalConverter
    {
        public string ToFraction(double value, int denominator)
        {
            var wholeNumber = (int)value;
            // The fraction is rounded half up. For example, 2.3 over 16 gives 0.3·16 + 0.5 = 5.3,
            // which becomes 5, and the output is "2 5/16".
            int numerator = (int)((Math.Abs(value) - Math.Abs(wholeNumber)) * denominator + 0.5);

            // Only factors of 2 are removed, which reduces fully when the denominator is a power
            // of two. A numerator of 0 drives the denominator down to 1, so the bare whole number
            // is returned.
            while (numerator % 2 == 0 && denominator % 2 == 0)
            {
                numerator /= 2;
                denominator /= 2;
            }

            if (denominator > 1 && numerator % denominator != 0)
            {
                return wholeNumber == 0
                    ? value >= 0
                        ? $"{numerator}/{denominator}"
                        : $"-{numerator}/{denominator}"
                    : $"{wholeNumber} {numerator}/{denominator}";
            }


            // A fraction that rounds up to a whole unit ends here. For example, 0.98 over 16 gives
            // numerator 16, which reduces to 1/1 and returns "1".
            if (denominator == numerator)
            {
                if (value < 0)
                    wholeNumber--;
                else
                    wholeNumber++;

                return wholeNumber.ToString();
            }

            return wholeNumber.ToString();
        }
    }
}
