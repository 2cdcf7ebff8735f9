/*
 * Maps Unity's SystemLanguage values to the short code strings that LocalizationManager compares
 * with its supported languages and uses to name language resources. GetLanguageCode() reads
 * Application.systemLanguage and defers to the overload, which looks the value up in a
 * per-instance table. The result is never null or empty: members absent from the table fall back
 * to LocalizationConsts.UnknownLanguageCode, the same value Afrikaans and Unknown map to.
 */
using System.Collections.Generic;
using UnityEngine;
 
namespace Localization.Data
{
    public class LocalizationLanguagesDictionary
    {        
        // Language dictiobary 
        private Dictionary<SystemLanguage, string> dictionary = new Dictionary<SystemLanguage, string>
        {
            {SystemLanguage.Arabic, "ar"},
            {SystemLanguage.Basque, "eu"},
            {SystemLanguage.Belarusian, "be"},
            {SystemLanguage.Bulgarian, "bg"},
            {SystemLanguage.Catalan, "ca"},
            {SystemLanguage.Chinese, "zh"},
            {SystemLanguage.ChineseSimplified, "zh-sp"},
            {SystemLanguage.ChineseTraditional, "zh-tr"},
            {SystemLanguage.Czech, "cs"},
            {SystemLanguage.Danish, "da"},
            {SystemLanguage.Dutch, "ni"},
            {SystemLanguage.English, "en"},
            {SystemLanguage.Estonian, "et"},
            {SystemLanguage.Faroese, "fo"},
            {SystemLanguage.Finnish, "fi"},
            {SystemLanguage.French, "fr"},
            {SystemLanguage.German, "de"},
            {SystemLanguage.Greek, "el"},
            {SystemLanguage.Hebrew, "he"},
            {SystemLanguage.Hungarian, "hu"},
            {SystemLanguage.Icelandic, "is"},
            {SystemLanguage.Indonesian, "id"},
            {SystemLanguage.Italian, "it"},
            {SystemLanguage.Japanese, "jp"},
            {SystemLanguage.Korean, "ko"},
            {SystemLanguage.Latvian, "lv"},
            {SystemLanguage.Lithuanian, "lt"},
            {SystemLanguage.Norwegian, "no"},
            {SystemLanguage.Polish, "pl"},
            {SystemLanguage.Portuguese, "pt"},
            {SystemLanguage.Romanian, "ro"},
            {SystemLanguage.Russian, "ru"},
            {SystemLanguage.SerboCroatian, "sr"},
            {SystemLanguage.Slovak, "sk"},
            {SystemLanguage.Slovenian, "sl"},
            {SystemLanguage.Spanish, "sp"},
            {SystemLanguage.Swedish, "sv"},
            {SystemLanguage.Thai, "th"},
            {SystemLanguage.Turkish, "tr"},
            {SystemLanguage.Ukrainian, "uk"},
            {SystemLanguage.Vietnamese, "vi"},
            {SystemLanguage.Afrikaans, LocalizationConsts.UnknownLanguageCode},
            {SystemLanguage.Unknown, LocalizationConsts.UnknownLanguageCode}
        };
        
        // Return language code by current language
        public string GetLanguageCode()
        {
            return GetLanguageCode(Application.systemLanguage);
        }
        
        // Return language code by input system language
        public string GetLanguageCode(SystemLanguage systemLanguage)
        {
            var result = string.Empty;
            
            // On a miss TryGetValue sets result to null, so the initial empty string is never
            // returned; a SystemLanguage member not listed here yields UnknownLanguageCode
            // instead.
            if (dictionary.TryGetValue(systemLanguage, out result))
            {
                return result;
            }
            
            return LocalizationConsts.UnknownLanguageCode;
        }                
    }
}
