/*
 * Plays sounds, voice and music through pooled SoundItemPoolObject instances and keeps a cache of
 * loaded clips keyed by config entry. Control flows one way: static Stop and Change methods raise
 * static events, and every active pool object filters them by its own key, tag or group. Around
 * level loads, the start-load handler releases sounds not marked to survive and drops clips the
 * next level does not list, and the end-load handler loads that level's clips. Group on/off states
 * are persisted through SoundSavedSettings. The static pool exists only after OnAwake, so the
 * static methods that use it need the instance to have woken first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
    public const string MusicTag = "music";

    private const string SoundItemObjectPrefabPath = "Sounds/SoundItemPoolObject";

    /// <summary>
    /// Static events reach all subscribed pool objects at once; the sender never targets a single
    /// object.
    /// </summary>
    public static event Action OnStopAllSounds;
    public static event Action<SoundGroup> OnStopSoundGroup;
    public static event Action<SoundKeyType, string, float> OnStopSound;
    public static event Action<SoundGroup, bool> OnChangeSoundGroupState;
    public static event Action<SoundKeyType, string, float, float> OnChangeSoundVolume;

    [Inject]
    private readonly LevelChanger _levelCanger;

    private static SoundSavedSettings savedSettings = new SoundSavedSettings();

    private static GenericPool<SoundItemPoolObject> soundItemPool;

    /// <summary>
    /// Holds the clips of the current level plus any loaded on demand by PlaySound, until the next
    /// start-load evicts those not listed for the coming level.
    /// </summary>
    private static Dictionary<SoundItem, AudioClip> clipsData = new Dictionary<SoundItem, AudioClip>();

    private static List<SoundItem> soundItems = new List<SoundItem>();

    private static bool SoundsEnabled
    {
        get => savedSettings.SoundsEnabled;
        // Each setter both stores the new state and broadcasts it, so sounds already playing in
        // that group mute or unmute.
        set
        {
            savedSettings.SoundsEnabled = value;

            OnChangeSoundGroupState?.Invoke(SoundGroup.sound, value);
        }
    }

    private static bool MusicEnabled
    {
        get => savedSettings.MusicEnabled;
        set
        {
            savedSettings.MusicEnabled = value;

            OnChangeSoundGroupState?.Invoke(SoundGroup.music, value);
        }
    }

    private static bool VoiceEnabled
    {
        get => savedSettings.VoiceEnabled;
        set
        {
            savedSettings.VoiceEnabled = value;

            OnChangeSoundGroupState?.Invoke(SoundGroup.voice, value);
        }
    }

    private void OnEnable()
    {
        LocalizationController.OnLocalizationChange += LocalizationChangeHandler;
    }


    private void OnDisable()
    {
        LocalizationController.OnLocalizationChange -= LocalizationChangeHandler;
    }

    /// <summary>
    /// Voice clips are language-specific, so playing voice is stopped and every cached clip is
    /// reloaded from the path for the new language.
    /// </summary>
    private void LocalizationChangeHandler(string languageCode)
    {
        StopSoundGroup(SoundGroup.voice);
        RefreshSounds();
    }

    protected override void OnAwake()
    {
        _levelCanger.OnStartLoad += StartLoadHandler;
        _levelCanger.OnEndLoad += EndLoadHandler;

        // The pool is built through the container with the prefab loaded from Resources, 5 and
        // this transform as its constructor arguments.
        soundItemPool = _diContainer.Instantiate<GenericPool<SoundItemPoolObject>>(new object[] { Resources.Load(SoundItemObjectPrefabPath) as GameObject, 5, transform });

        soundItems = SoundConfigLoader.LoadSoundConfig();
        // At this point the cache is still empty, so this call only releases and evicts nothing;
        // the current level's clips load on first play or at the next end-load.
        StartLoadHandler(_levelCanger.CurrentLevel);
    }

    /// <summary>
    /// Example: cached clips A (levels 1 and 2) and B (level 1); loading level 2 removes B and
    /// keeps A.
    /// </summary>
    private void StartLoadHandler(LevelId levelId)
    {
        soundItemPool.GetAllActiveObjects().Where(a => !a.DontDestroyOnLoad).ToList().ForEach(a => a.ReleaseObject());

        List<SoundItem> nextSceneSounds = soundItems.Where(a => a.Scenes.Contains(levelId)).ToList();

        List<KeyValuePair<SoundItem, AudioClip>> deleteClips = clipsData.Where(a => !nextSceneSounds.Contains(a.Key)).ToList();
        // Keys are collected into a list first, since removing entries while enumerating the
        // dictionary would throw.
        deleteClips.ForEach(a => {
            clipsData.Remove(a.Key);
        });
    }

    private void EndLoadHandler(LevelId levelId)
    {
        // LoadSound skips entries already cached, so clips kept from the previous level are not
        // loaded twice.
        soundItems.Where(a => a.Scenes.Contains(levelId)).ToList().ForEach(a => {
            LoadSound(a);
        });
    }

    private static void LoadSound(SoundItem soundItem)
    {
        if (!clipsData.ContainsKey(soundItem))
        {        
            clipsData.Add(soundItem, LoadAudioClip(soundItem));
        }
    }

    private static void RefreshSounds()
    {
        // A new dictionary is filled because replacing values while iterating clipsData would
        // break its enumeration; the key set stays the same.
        Dictionary<SoundItem, AudioClip> newDictionary = new Dictionary<SoundItem, AudioClip>();
        foreach (var item in clipsData)
        {
            newDictionary.Add(item.Key, LoadAudioClip(item.Key));
        }

        clipsData = newDictionary;
    }

    /// <summary>
    /// Takes the first config entry with this id and returns its clip only if cached; a null result
    /// makes Play release the object without playing.
    /// </summary>
    public static AudioClip GetClip(string key)
    {
        var soundItem = soundItems.FirstOrDefault(a => a.SoundId == key);

        return clipsData.TryGetValue(soundItem, out AudioClip clip) ? clip : null;
    }

    private static SoundItemPoolObject GetActiveSound(string key)
    {
        var allActiveObjects = soundItemPool.GetAllActiveObjects(); 

        if (allActiveObjects.IsNullOrEmpty())
        {
            return null;
        }

        var sound = allActiveObjects.FirstOrDefault(a => a.SoundKey == key);

        return sound != null ? sound : null;
    }

    /// <summary>
    /// An empty key or an id absent from the config is ignored without a log. tagToStop becomes the
    /// played object's tag, which stop and volume calls can then target by tag.
    /// </summary>
    public static void PlaySound(string key, SoundGroup soundGroup, string tagToStop, bool isLoop, bool dontDestroyOnLoad, Action callback)
    {
        if (string.IsNullOrEmpty(key))
        {
            return;
        }

        var soundItem = soundItems.FirstOrDefault(a => a.SoundId == key);
        if (soundItem == null)
        {
            return;
        }

        if (!clipsData.ContainsKey(soundItem))
        {
            LoadSound(soundItem);
        }

        var spawnedSound = soundItemPool.GetObjectFromPool();

        spawnedSound.Play(soundItem, soundGroup, tagToStop, isLoop, dontDestroyOnLoad, callback);
    }

    public static void PlaySound(string key, string tagToStop = "", Action callback = null, bool isLoop = false, bool dontDestroyOnLoad = false)
    {
        PlaySound(key, SoundGroup.sound, tagToStop, isLoop, dontDestroyOnLoad, callback);
    }

    public static void PlayVoice(string key, string tagToStop = "", Action callback = null)
    {
        PlaySound(key, SoundGroup.voice, tagToStop, false, false, callback);
    }

    /// <summary>
    /// Music loops, survives level loads, and is tagged MusicTag so it can be stopped or faded by
    /// that tag.
    /// </summary>
    public static void PlayMusic(string key)
    {
        PlaySound(key, SoundGroup.music, MusicTag, true, true, null);
    }

    public static void StopAll()
    {
        OnStopAllSounds?.Invoke();
    }

    public static void StopSoundGroup(SoundGroup soundGroup)
    {
        OnStopSoundGroup?.Invoke(soundGroup);
    }

    /// <summary>
    /// time is the fade length passed on to each matching object; the default 0 still fades, over
    /// zero seconds.
    /// </summary>
    public static void StopSound(SoundKeyType keyType, string value, float time = 0f)
    {
        OnStopSound?.Invoke(keyType, value, time);
    }

    /// <summary>
    /// Toggles the stored state, which also broadcasts it, and returns the new value; a group not
    /// listed is left alone and reports true.
    /// </summary>
    public static bool SwitchSoundGroupState(SoundGroup group)
    {
        switch (@group)
        {
            case SoundGroup.sound:
                SoundsEnabled = !SoundsEnabled;
                return SoundsEnabled;
            case SoundGroup.music:
                MusicEnabled = !MusicEnabled;
                return MusicEnabled;
            case SoundGroup.voice:
                VoiceEnabled = !VoiceEnabled;
                return VoiceEnabled;
        }

        return true;
    }

    public static void ChangeSoundVolume(SoundKeyType keyType, string key, float volume, float time)
    {
        OnChangeSoundVolume?.Invoke(keyType, key, volume, time);
    }

    public static bool IsPlayed(string key)
    {
        return GetActiveSound(key) != null;
    }

    public static bool IsPlayedTag(string tag)
    {
        var allActiveObjects = soundItemPool.GetAllActiveObjects();
        if (allActiveObjects.IsNullOrEmpty())
        {
            return false;
        }

        var sound = allActiveObjects.FirstOrDefault(a => a.SoundTag == tag);

        return sound != null;
    }

    public static float GetClipLength(string key)
    {
        var sound = GetActiveSound(key);

        return sound != null ? sound.ClipLength : 0f;
    }

    /// <summary>
    /// A group not listed counts as enabled, so its sounds play at full configured volume.
    /// </summary>
    public static bool GetSoundGroupState(SoundGroup group)
    {
        switch (@group)
        {
            case SoundGroup.sound:
                return SoundsEnabled;
            case SoundGroup.music:
                return MusicEnabled;
            case SoundGroup.voice:
                return VoiceEnabled;
        }

        return true;
    }

    public static void ReleaseSound(SoundItemPoolObject soundItemObject)
    {
        if(soundItemPool.IsObjectExistInPool(soundItemObject))
        {
            soundItemPool.ReleaseObject(soundItemObject);
        }
    }

    private static AudioClip LoadAudioClip(SoundItem soundItem)
    {
        // Swaps the voice/ru segment for the current language code, so with code en the path
        // Sounds/voice/ru/hi becomes Sounds/voice/en/hi; paths without that segment load
        // unchanged, and a missing resource gives null.
        var path = soundItem.ClipResourcesPath.Replace("voice/ru", $"voice/{LocalizationController.CurrentLanguageCode}");
        return Resources.Load(path) as AudioClip;
    }
}
