// Stand-in for the "Smart Localization" plug-in (SmartLocalization.LanguageManager). Not its code; written from this game's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using Localization.Data;
using UnityEngine;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;
        public SmartCultureInfo(string languageCode) { this.languageCode = languageCode; }
    }

    public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

    /// <summary>
    /// Reads the project's own language files through Resources (the format Localization.LocalizationManager reads):
    /// "Localization/Text/Configuration" = {"DefaultLanguageCode": "en", "AutoDetectLanguage": true, "SupportedLanguages": ["en", "ru"]}
    /// and one "Localization/Text/&lt;code&gt;" per supported language = {"LanguageCode": "en", "TextValues": {"key": "text"}}.
    /// The default language is loaded when the instance is made; detection is left to LocalizationController.
    /// </summary>
    public class LanguageManager : MonoBehaviour
    {
        private static LanguageManager instance;

        static LanguageManager() { Engine.Resetting += () => instance = null; }

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("LanguageManager").AddComponent<LanguageManager>();
                    instance.Load();
                }
                return instance;
            }
        }

        public static void SetDontDestroyOnLoad() => DontDestroyOnLoad(Instance.gameObject);

        public ChangeLanguageEventHandler OnChangeLanguage;

        private List<SmartCultureInfo> supported = new List<SmartCultureInfo>();
        private Dictionary<string, string> texts = new Dictionary<string, string>();

        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        // The project's own language files, read as Localization.LocalizationManager reads them.
        private static T ReadJson<T>(string code) =>
            FileManager.LoadConfigFromResources<T>(string.Format(LocalizationConsts.TextLocalizationFolder, code), false);

        private void Load()
        {
            var config = ReadJson<LocalizationConfiguration>(LocalizationConsts.TextLocalizationConfigurationFile);
            if (config == null) return;   // FileManager has logged the missing file
            supported = config.SupportedLanguages.Select(code => new SmartCultureInfo(code)).ToList();
            LoadLanguage(config.DefaultLanguageCode);
        }

        /// <summary>Loads the file of a supported code; false (and a warning) for anything else.</summary>
        private bool LoadLanguage(string code)
        {
            var culture = supported.FirstOrDefault(c => c.languageCode == code);
            var language = culture == null ? null : ReadJson<LocalizationLanguage>(code);
            if (language == null)
            {
                Engine.Print($"[warning] SmartLocalization: language '{code}' is not supported or has no file");
                return false;
            }
            texts = language.TextValues ?? new Dictionary<string, string>();
            CurrentlyLoadedCulture = culture;
            return true;
        }

        public List<SmartCultureInfo> GetSupportedLanguages() => supported.ToList();

        /// <summary>The text for key in the loaded language; null (with a warning) when the key is missing.</summary>
        public string GetTextValue(string key)
        {
            if (key != null && texts.TryGetValue(key, out var text)) return text;
            Engine.Print($"[warning] SmartLocalization: no text for key '{key}' in '{CurrentlyLoadedCulture?.languageCode}'");
            return null;
        }

        /// <summary>
        /// The prefab registered for key: Resources "Localization/Prefabs/{key}_{languageCode}" for the loaded
        /// language, else "Localization/Prefabs/{key}" (the host registers prefabs under these paths).
        /// </summary>
        public GameObject GetPrefab(string key)
        {
            var perLanguage = Resources.Load<GameObject>($"Localization/Prefabs/{key}_{CurrentlyLoadedCulture?.languageCode}");
            return perLanguage != null ? perLanguage : Resources.Load<GameObject>($"Localization/Prefabs/{key}");
        }

        /// <summary>The culture for Application.systemLanguage (the project's code table), or null if not supported.</summary>
        public SmartCultureInfo GetDeviceCultureIfSupported()
        {
            var code = new LocalizationLanguagesDictionary().GetLanguageCode();
            return supported.FirstOrDefault(c => c.languageCode == code);
        }

        public void ChangeLanguage(SmartCultureInfo cultureInfo) => ChangeLanguage(cultureInfo?.languageCode);

        public void ChangeLanguage(string languageCode)
        {
            if (LoadLanguage(languageCode)) OnChangeLanguage?.Invoke(this);
        }

        private void OnDestroy()
        {
            if (ReferenceEquals(instance, this)) instance = null;
        }
    }
}
