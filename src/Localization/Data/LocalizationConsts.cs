 
namespace Localization.Data
{
    /// <summary>
    /// Language files sit beside the configuration, for example "Localization/Text/en".
    /// </summary>
    public class LocalizationConsts
    {
        // Key that will be used for save language data.
        public const string SavedLanguageCodePrefs = "SAVED_LANGUAGE_CODE";

        // Language cosde for null language
        public const string UnknownLanguageCode = "Unknown";
		
        // path for localization folder	
	    public const string TextLocalizationFolder = "Localization/Text/{0}";

	    /// <summary>
	    /// Formatted into TextLocalizationFolder, giving "Localization/Text/Configuration".
	    /// </summary>
	    public const string TextLocalizationConfigurationFile = "Configuration";
    }
}
