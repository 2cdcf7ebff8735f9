/*
 * Json.NET-loaded language table: a language code and a key-to-text dictionary that
 * LocalizationManager.GetTextValue searches. Constructor parameter names match the properties so
 * Json.NET can build it through them.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
 
namespace Localization.Data
{
    public class LocalizationLanguage
    {
        public LocalizationLanguage(string languageCode, Dictionary<string, string> textValues)
        {
            LanguageCode = languageCode;
            TextValues = textValues;
        }
        
        // Current language code
        [JsonProperty]
        public string LanguageCode { get; private set; }
        
        // Localization data for current language
        [JsonProperty]
        public Dictionary<string, string> TextValues { get; private set; }
    }
}
