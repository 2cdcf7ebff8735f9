/*
 * Singleton front end over SmartLocalization's LanguageManager that also picks a TextMeshPro font
 * for each language. OnEnable subscribes to the manager's change callback, sets up StoredLanguage
 * and calls LoadLocalization. LoadLocalization applies the stored code, or with none stored tries
 * the device culture and then Russian or Chinese fallbacks. Each change runs
 * OnSmartLocalizationChangeLanguage, which loads the font and raises OnFontChange and then
 * OnLocalizationChange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using SmartLocalization;
 
public class LocalizationController : SingletonMonoBehaviour<LocalizationController>
{
    [SerializeField]
    private bool _useForceLang;
    
    [SerializeField]
    private string _localeID;

    private TMP_FontAsset _font;

    /// <summary>
    /// Language code to font asset name under Resources/Fonts; unlisted codes use the "default"
    /// entry, so that key must stay present.
    /// </summary>
    private Dictionary<string, string> _fontsDictionary = new Dictionary<string, string>
    {
        {"default", "GeorgianBrush SDF"},
        {"ar", "ArialAR SDF"},
        {"vi", "ArialViet SDF"}
    };
    
    public static event Action<string> OnLocalizationChange;
    
    public static event Action<TMP_FontAsset> OnFontChange;

    private SerializedPrefsString StoredLanguage;

    public static string CurrentLanguageCode
    {
        get
        {
            return LanguageManager.Instance.CurrentlyLoadedCulture.languageCode;
        }        
    }

    public static TMP_FontAsset Font 
    {
        // Font and CurrentLanguageCode are static but go through Instance and
        // LanguageManager.Instance, so they need both to exist and a culture to be loaded.
        get { return LocalizationController.Instance._font; }
    }
    
    private void OnEnable()
    {               
        LanguageManager.Instance.OnChangeLanguage += OnSmartLocalizationChangeLanguage;

        // An empty string is the "nothing stored" marker that LoadLocalization checks.
        StoredLanguage = new SerializedPrefsString("LocaliztionCode", string.Empty);

        SmartLocalization.LanguageManager.SetDontDestroyOnLoad();

        LoadLocalization();

        // If no change callback has set a font by now, the handler is called directly so the font
        // and listeners still get initial values; it never reads its argument, so null is passed.
        if (_font == null)
        {
            OnSmartLocalizationChangeLanguage(null);
        }
    } 
    
    private void OnDisable()
    {
        if (LanguageManager.Instance != null)
        {
            LanguageManager.Instance.OnChangeLanguage -= OnSmartLocalizationChangeLanguage;
        }
    }

    public string GetTextValue(string key)
    {
        return LanguageManager.Instance.GetTextValue(key);
    }

    public void ChangeLanguage(string code)
    {
        // All is true when no supported language has this code, including an empty list, so such
        // codes are dropped without storing anything.
        if (LanguageManager.Instance.GetSupportedLanguages().All(obj => obj.languageCode != code))
        { 
            return;
        }
        
        // Stored first because LoadLocalization reads the code back from StoredLanguage, not from
        // the argument.
        StoredLanguage.Value = code;

        LoadLocalization();
    }

    private void LoadLocalization()
    {
        var languageCode = StoredLanguage.Value;

        if (string.IsNullOrEmpty(languageCode))
        {   
            // The device culture is used when SmartLocalization supports it; its code is then
            // stored, so later loads take the stored path at the end.
            var cultureForCode = LanguageManager.Instance.GetDeviceCultureIfSupported();
            if (cultureForCode != null)
            {
                LanguageManager.Instance.ChangeLanguage(cultureForCode);
                StoredLanguage.Value = LanguageManager.Instance.CurrentlyLoadedCulture.languageCode;
                return;
            }

            // Belarusian, Ukrainian or Russian devices get "ru" and Chinese variants get "zh-CN",
            // each only if supported. When neither applies nothing is loaded or stored, so
            // detection runs again on the next call.
            if (Application.systemLanguage == SystemLanguage.Belarusian || Application.systemLanguage == SystemLanguage.Ukrainian || Application.systemLanguage == SystemLanguage.Russian)
            {
                if (LanguageManager.Instance.GetSupportedLanguages().Any(obj => obj.languageCode == "ru"))
                {
                    LanguageManager.Instance.ChangeLanguage("ru");
                    StoredLanguage.Value = LanguageManager.Instance.CurrentlyLoadedCulture.languageCode;
                }
            }
            else if (Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.Chinese)
            {
                if (LanguageManager.Instance.GetSupportedLanguages().Any(obj => obj.languageCode == "zh-CN"))
                {
                    LanguageManager.Instance.ChangeLanguage("zh-CN");
                    StoredLanguage.Value = LanguageManager.Instance.CurrentlyLoadedCulture.languageCode;
                }
            }

            "Supported Lang is null".LogEditor(Color.red);
            
            return;
        }
        
        $"Load stored language code: {languageCode}".LogEditor(Color.green);
        
        // A stored code goes straight to LanguageManager without the supported-language check that
        // ChangeLanguage makes.
        LanguageManager.Instance.ChangeLanguage(languageCode);        
    }

    private void OnSmartLocalizationChangeLanguage(LanguageManager manager)
    {
        _font = LoadFont(LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);

        if (OnFontChange != null)
        {
            OnFontChange(_font);
        }

        if (OnLocalizationChange != null)
        {
            OnLocalizationChange(LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
        }
    }
    
    private TMP_FontAsset LoadFont(string languageCode)
    {
        var fontName = string.Empty;
        // Example: "ar" maps to "ArialAR SDF" and loads "Fonts/ArialAR SDF"; "en" is unlisted, so
        // the default "GeorgianBrush SDF" is used. Resources.Load returns null when no such asset
        // exists.
        if (!_fontsDictionary.TryGetValue(languageCode, out fontName))
        {
            _fontsDictionary.TryGetValue("default", out fontName);
        }

        return Resources.Load<TMP_FontAsset>($"Fonts/{fontName}");
    }
}
