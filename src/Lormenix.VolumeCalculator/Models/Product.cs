/*
 * Plain product record: a country ISO code, display text, link, image, type and a whole-number
 * volume in millilitres.
 */
using Lormenix.VolumeCalculator.Models.Enums;

namespace Lormenix.VolumeCalculator.Models
{
    public class Product 
    {
        public string CountryIsoCode { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Url { get; set; }
        public int VolumeML { get; set; }
        public string Image { get; set; }
        public string Type { get; set; }
    }
}
