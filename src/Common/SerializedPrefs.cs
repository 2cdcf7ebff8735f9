using UnityEngine;

/// <summary>
/// A bool kept in PlayerPrefs under its key, stored as 1 or 0. Reading gives the default until a
/// value is written.
/// </summary>
public class SerializedPrefsBool
{
    private readonly string _key;
    private readonly bool _defaultValue;

    public SerializedPrefsBool(string key, bool defaultValue = false)
    {
        _key = key;
        _defaultValue = defaultValue;
    }

    public bool Value
    {
        get { return PlayerPrefs.GetInt(_key, _defaultValue ? 1 : 0) != 0; }
        set { PlayerPrefs.SetInt(_key, value ? 1 : 0); }
    }
}

/// <summary>
/// An int kept in PlayerPrefs under its key.
/// </summary>
public class SerializedPrefsInt
{
    private readonly string _key;
    private readonly int _defaultValue;

    public SerializedPrefsInt(string key, int defaultValue = 0)
    {
        _key = key;
        _defaultValue = defaultValue;
    }

    public int Value
    {
        get { return PlayerPrefs.GetInt(_key, _defaultValue); }
        set { PlayerPrefs.SetInt(_key, value); }
    }
}

/// <summary>
/// A float kept in PlayerPrefs under its key.
/// </summary>
public class SerializedPrefsFloat
{
    private readonly string _key;
    private readonly float _defaultValue;

    public SerializedPrefsFloat(string key, float defaultValue = 0f)
    {
        _key = key;
        _defaultValue = defaultValue;
    }

    public float Value
    {
        get { return PlayerPrefs.GetFloat(_key, _defaultValue); }
        set { PlayerPrefs.SetFloat(_key, value); }
    }
}

/// <summary>
/// A string kept in PlayerPrefs under its key.
/// </summary>
public class SerializedPrefsString
{
    private readonly string _key;
    private readonly string _defaultValue;

    public SerializedPrefsString(string key, string defaultValue = "")
    {
        _key = key;
        _defaultValue = defaultValue;
    }

    public string Value
    {
        get { return PlayerPrefs.GetString(_key, _defaultValue); }
        set { PlayerPrefs.SetString(_key, value); }
    }
}
