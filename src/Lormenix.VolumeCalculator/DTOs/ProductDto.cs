/*
 * Carries one product as received, with its country code, name, type fields, link, image and an
 * integer VolumeML.
 */
namespace Lormenix.VolumeCalculator.DTOs
{
    public class ProductDto
    {
        public string CountryIsoCode { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string CustomerType { get; set; }
        public string Url { get; set; }
        public string Image { get; set; }
        public int VolumeML { get; set; }
    }
}
