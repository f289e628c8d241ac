/*
 * Supplies the country list, either from the remote CSV or from the embedded countries.csv. In
 * both cases each country's display name is replaced from an embedded JSON dictionary, and the
 * list is then sorted by that name. The lookup first tries the device UI language joined to the
 * ISO code, then the ISO code alone. If neither key exists, the name from the CSV is kept.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Akavache;
using Lormenix.VolumeCalculator.Configuration;
using Lormenix.VolumeCalculator.Models;
using Lormenix.VolumeCalculator.Services.Caching;
using Newtonsoft.Json;

namespace Lormenix.VolumeCalculator.Services.DataServices
{
    public class CountriesDataService : CachingDataService<IEnumerable<Country>>, ICountriesDataService
    {
        private readonly IRemoteDataService _remoteDataService;
        private readonly IStreamDeserializer _streamDeserializer;

        public CountriesDataService(IRemoteDataService remoteDataService, IBlobCache cache, IStreamDeserializer streamDeserializer) 
            : base(cache, "countries.csv")
        {
            _remoteDataService = remoteDataService;
            _streamDeserializer = streamDeserializer;
        }

        protected override async Task<IEnumerable<Country>> Get()
        {
            var url = AppSettingsManager.Settings["CountriesUrl"];
            var result = await _remoteDataService.GetListAsync<Country>(url);
            // A null from the remote service must stop here, because LocaliseCountries would throw
            // while iterating it.
            if (result == null)
                return null;

            return LocaliseCountries(result);
        }
        
        protected override IEnumerable<Country> DeserializeStream(Stream stream)
        {
            var result = _streamDeserializer.DeserializeList<Country>(stream);
            return LocaliseCountries(result);
        }

        private List<Country> LocaliseCountries(List<Country> countries)
        {
            var countryNamesLookup = GetCountryNamesLookup();
            // This is the two-letter language of the UI culture, such as "en" or "de", not the
            // region.
            string systemLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

            foreach (var country in countries)
            {
                string isoCode = country.IsoCode;

                // First look for localised name e.g. en-GB
                string languageSpecificKey = systemLanguage + "-" + isoCode;
                // With language "de" and code "FR", "de-FR" is used if present, otherwise "FR",
                // otherwise the existing DisplayName.
                country.DisplayName = countryNamesLookup.ContainsKey(languageSpecificKey)
                    ? countryNamesLookup[languageSpecificKey]
                    : countryNamesLookup.ContainsKey(isoCode) 
                        ? countryNamesLookup[isoCode] 
                        : country.DisplayName;
            }

            // Sorting uses the localised names, so the order can differ between UI languages.
            return countries.OrderBy(x => x.DisplayName).ToList();
        }

        private Dictionary<string, string> GetCountryNamesLookup()
        {
            Assembly a = Assembly.GetExecutingAssembly();
            // The dictionary is read again from the embedded resource on every localisation pass.
            var resource = "Lormenix.VolumeCalculator.Resources.Cache.country_names.json";
            using (var stream = a.GetManifestResourceStream(resource))
            using (var reader = new StreamReader(stream))
            using (var jsonReader = new JsonTextReader(reader))
            {
                var serializer = new JsonSerializer();
                return serializer.Deserialize<Dictionary<string, string>>(jsonReader);
            }
        }
    }
}
