/// <summary>
/// Popups by id. The ids are the keys of Configs/PopupsConfig; None is what an empty popup stack
/// reports.
/// </summary>
public enum PopupId
{
    None,
    FullVersion,
    Push,
    Rate,
    Recomend,
    Win,
    Settings,
    ChooseLanguage,
    ConfirmExit,
    WatchAds
}

/// <summary>
/// Only Normal popups get the dimming behind them.
/// </summary>
public enum PopupType
{
    Normal,
    Fullscreen
}

/// <summary>
/// One member per scene; the names must match the scene names exactly.
/// </summary>
public enum LevelId
{
    ColoringChoose,
    Coloring
}

/// <summary>
/// The int values and the names are both persisted (prefs keys, analytics), so neither may change.
/// </summary>
public enum ColoringID
{
    none = 0,
    Picnic = 1,
    shop = 2
}

public enum ColoringImageGroupState
{
    Free,
    Ads,
    InApp
}

public enum SoundGroup
{
    sound,
    music,
    voice
}

/// <summary>
/// Whether a stop or volume change matches sounds by their id (key) or by their tag.
/// </summary>
public enum SoundKeyType
{
    key,
    tag
}
