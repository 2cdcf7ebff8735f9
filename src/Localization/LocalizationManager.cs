/*
 * Chooses, loads and serves the active text localization. Awake loads a LocalizationConfiguration
 * from Resources and picks a language code, either from the device when AutoDetectLanguage is set
 * or from the saved PlayerPrefs value. It then passes that code to LocalizationChange, which
 * accepts only codes in SupportedLanguages, loads the matching LocalizationLanguage, saves the
 * code and raises OnLocalizationChange. GetTextValue reads from that language.
 */
using System;
using UnityEngine;
using Localization.Data;
using UnityEngine.SceneManagement;


namespace Localization
{
    [System.Serializable]
    public class LocalizationManager : MonoBehaviour
    {
        // Localization configuration
        private LocalizationConfiguration configuration;
        
        // Langauges dictionary
        private LocalizationLanguagesDictionary languagesDictionary;
        
        // Current localization language

        private LocalizationLanguage currentLanguage;

        [SerializeField]
        private bool UseForceLang;
        
        [SerializeField]
        private string ForceLang = string.Empty;

        // Language change event
        public event Action<string> OnLocalizationChange;


        // Saved language code
        private string SavedLanguageCode
        {
            get
            {
                // PlayerPrefs.GetString's default argument is evaluated on every read, so
                // GetCurrentLanguageCode runs even when a code is saved; configuration and
                // languagesDictionary must be set before this getter is used.
                return PlayerPrefs.GetString(LocalizationConsts.SavedLanguageCodePrefs, GetCurrentLanguageCode());
            }
            set
            {
                PlayerPrefs.SetString(LocalizationConsts.SavedLanguageCodePrefs, value);
            }
        }
        
        // Return current language
        public LocalizationLanguage CurrentLanguage
        {
            get
            {
                return currentLanguage;
            }
        }


        private void Awake()
        {
            // Example: the format with "Configuration" gives "Localization/Text/Configuration"; a
            // language code "en" later gives "Localization/Text/en". This must come before
            // language selection, which reads configuration.
            configuration = FileManager.LoadConfigFromResources<LocalizationConfiguration>(string.Format(LocalizationConsts.TextLocalizationFolder, LocalizationConsts.TextLocalizationConfigurationFile), false);
            languagesDictionary = new LocalizationLanguagesDictionary();

            var languageCode = string.Empty;


            // With auto-detect on, the saved choice is ignored at each start and the device
            // language wins; otherwise the saved code is used, itself falling back to the
            // device-derived code when nothing is saved.
            if (configuration.AutoDetectLanguage)
            {
                languageCode = GetCurrentLanguageCode();
            }
            else
            {
                languageCode = SavedLanguageCode;
            }
            
            LocalizationChange(languageCode);           
        }

        // Changing language for localization
        public void LocalizationChange(string languageCode)
        {
            // An unsupported code is ignored: currentLanguage keeps its previous value, nothing is
            // saved and no event fires. If Awake's first code is rejected, CurrentLanguage stays
            // null and GetTextValue cannot read from it.
            if (!configuration.SupportedLanguages.Contains(languageCode))
            {
                return;
            }
            
            currentLanguage = FileManager.LoadConfigFromResources<LocalizationLanguage>(string.Format(LocalizationConsts.TextLocalizationFolder, languageCode), false);
            
            SavedLanguageCode = languageCode;
            
            if (OnLocalizationChange != null)
            {
                OnLocalizationChange(languageCode);
            }
        }
        
        // Return localized text by key
        public string GetTextValue(string key)
        {
            var result = string.Empty;
            
            if (CurrentLanguage.TextValues.TryGetValue(key, out result))
            {
                return result;
            }
            
            // An absent key yields this literal text, not null or the key itself.
            return "Missing text key";
        }
        
        // Return language code for current device
        protected virtual string GetCurrentLanguageCode()
        {
            var systemLanguageCode = languagesDictionary.GetLanguageCode();

            // Example: a Ukrainian device gives "uk"; if "uk" is unsupported but "ru" is
            // supported, "ru" is returned. If neither is supported, control falls through to the
            // final check, which returns DefaultLanguageCode.
            if (systemLanguageCode == languagesDictionary.GetLanguageCode(SystemLanguage.Belarusian) ||
                systemLanguageCode == languagesDictionary.GetLanguageCode(SystemLanguage.Ukrainian))
            {
                var fallbackCode = languagesDictionary.GetLanguageCode(SystemLanguage.Russian);
                if (!configuration.SupportedLanguages.Contains(systemLanguageCode) && configuration.SupportedLanguages.Contains(fallbackCode))
                {
                    return fallbackCode;
                }
            }

            // Same pattern: "zh-sp" or "zh-tr" fall back to the plain "zh" when only that code is
            // supported.
            if (systemLanguageCode == languagesDictionary.GetLanguageCode(SystemLanguage.ChineseSimplified) ||
                systemLanguageCode == languagesDictionary.GetLanguageCode(SystemLanguage.ChineseTraditional))
            {
                var fallbackCode = languagesDictionary.GetLanguageCode(SystemLanguage.Chinese);
                if (!configuration.SupportedLanguages.Contains(systemLanguageCode) && configuration.SupportedLanguages.Contains(fallbackCode))
                {
                    return fallbackCode;
                }
            }

            // The Unknown code goes to the default even if it is listed as supported.
            // DefaultLanguageCode itself is not checked here, so LocalizationChange may still
            // reject it.
            if (!configuration.SupportedLanguages.Contains(systemLanguageCode) || systemLanguageCode == LocalizationConsts.UnknownLanguageCode)
            {
                return configuration.DefaultLanguageCode;
            }
            
            return systemLanguageCode;
        }
    }
}
