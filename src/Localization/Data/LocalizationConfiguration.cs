/*
 * Configuration read from JSON: API data, a default language code, an auto-detect flag and a
 * supported-language list. The parameterless constructor gives every property a non-null starting
 * value, which stays in place for keys the JSON omits. The two setter methods let code replace the
 * list or the API data after loading.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
 
namespace Localization.Data
{
    public class LocalizationConfiguration
    {
        public LocalizationConfiguration ()
	    {
            // Starting values: empty API strings, empty default code, auto-detect on and an empty
            // list, so Contains checks on SupportedLanguages never meet null.
            ApiData = new LocalizationApiData(string.Empty, string.Empty);
            DefaultLanguageCode = string.Empty;
            AutoDetectLanguage = true;
            SupportedLanguages = new List<string>();
        }
        
        // Api data configuration
        [JsonProperty]
        public LocalizationApiData ApiData { get; private set; }
        
        // Language that will be choosen if current system language is not supported
        [JsonProperty]
        public string DefaultLanguageCode { get; private set; }
        
        // Determine enable/disable the auto definition for language
        [JsonProperty]
        public bool AutoDetectLanguage { get; private set; }
 
        // Determine supported language
        [JsonProperty]
        public List<string> SupportedLanguages { get; private set; }
        
        public void SetSupportedLanguages(List<string> supportedLanguages)
        {
            // Stores the given list reference itself, so later changes the caller makes to that
            // list show up here.
            SupportedLanguages = supportedLanguages;
        }
        
        public void SetApiData(string spreadsheetApiKey, string spreadsheetSheetName)
        {
            ApiData = new LocalizationApiData(spreadsheetApiKey, spreadsheetSheetName);
        }
    }
}
