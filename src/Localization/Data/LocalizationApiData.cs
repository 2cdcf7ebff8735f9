/*
 * Holder of a spreadsheet API key and sheet name whose setters are private. [JsonProperty] lets
 * Json.NET set them, and the constructor's matching parameter names let it build instances.
 */
using Newtonsoft.Json;
 
namespace Localization.Data
{
    public class LocalizationApiData
    {
        public LocalizationApiData(string spreadsheetApiKey, string spreadsheetSheetName)
        {
            SpreadsheetApiKey = spreadsheetApiKey;
            SpreadsheetSheetName = spreadsheetSheetName;
        }
 
        // Readonly API Key
        [JsonProperty]
        public string SpreadsheetApiKey { get; private set; }
        
        // SpreadsheetSheetName
        [JsonProperty]
        public string SpreadsheetSheetName { get; private set; }
    }
}
