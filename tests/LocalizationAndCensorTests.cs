using System;
using System.Globalization;
using System.IO;
using Common.Utils.Censure;
using Localization;
using UnityEngine;
using Xunit;

// The JSON localization manager and the censor, called as a caller would.
public class LocalizationAndCensorTests : IDisposable
{
    private readonly CultureInfo _culture = CultureInfo.CurrentUICulture;

    public LocalizationAndCensorTests()
    {
        Engine.Reset();
        Resources.RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");
    }

    public void Dispose() => CultureInfo.CurrentUICulture = _culture;

    // The engine reads the device language from the UI culture; the manager picks its language when its object wakes.
    private static LocalizationManager StartOnDevice(string culture)
    {
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        return new GameObject("LocalizationManager " + culture).AddComponent<LocalizationManager>();
    }

    [Fact]
    public void DeviceLanguageOrItsFallbackIsChosenOverTheSavedCode()
    {
        PlayerPrefs.SetString("SAVED_LANGUAGE_CODE", "de");   // auto-detect is on in Configuration: ignored

        var japanese = StartOnDevice("ja-JP");                 // "jp" is not supported: the default
        Assert.Equal("en", japanese.CurrentLanguage.LanguageCode);
        Assert.Equal("Coloring Book", japanese.GetTextValue("Common.AppName"));

        var ukrainian = StartOnDevice("uk-UA");                // "uk" is not supported, "ru" is
        Assert.Equal("ru", ukrainian.CurrentLanguage.LanguageCode);
    }

    [Fact]
    public void ChangeToSupportedCodeLoadsSavesAndTells_UnsupportedChangesNothing()
    {
        var manager = StartOnDevice("en-US");
        string told = null;
        manager.OnLocalizationChange += code => told = code;

        manager.LocalizationChange("ru");
        Assert.Equal("ru", told);
        Assert.Equal("ru", PlayerPrefs.GetString("SAVED_LANGUAGE_CODE"));
        Assert.Equal("Раскраска", manager.GetTextValue("Common.AppName"));
        Assert.Equal("Missing text key", manager.GetTextValue("No.Such.Key"));

        told = null;
        manager.LocalizationChange("jp");
        Assert.Null(told);
        Assert.Equal("ru", PlayerPrefs.GetString("SAVED_LANGUAGE_CODE"));
        Assert.Equal("Раскраска", manager.GetTextValue("Common.AppName"));
    }

    [Fact]
    public void CensorFindsListedWordsAloneOrAfterPrefixOnlyAtTheStart()
    {
        Assert.True(Censor.ContainsObsceneLanguage("Fuck"));     // listed, other case
        Assert.True(Censor.ContainsObsceneLanguage("заебал"));   // prefix "за" + listed "еб"
        Assert.False(Censor.ContainsObsceneLanguage("небо"));    // "еб" inside a clean word
    }
}
