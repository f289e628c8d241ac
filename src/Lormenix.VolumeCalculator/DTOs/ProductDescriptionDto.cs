/*
 * Carries a product description's text with its customer type and language code.
 */
namespace Lormenix.VolumeCalculator.DTOs
{
    public class ProductDescriptionDto
    {
        public string CustomerType { get; set; }
        public string LanguageIsoCode { get; set; }
        public string Description { get; set; }
    }
}
