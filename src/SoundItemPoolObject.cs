/*
 * Pooled audio player. SoundManager takes one from its pool and calls Play, which stores the
 * item's key, tag, group and configured volume, subscribes to SoundManager's static stop and
 * volume events, and starts the clip. Each handler checks this object's key, tag or group before
 * acting. Playback ends through Stop or, for one-shot clips, the EndSound coroutine, and each of
 * these ends in ReleaseObject, which unsubscribes, clears state and hands the object back to
 * SoundManager. Each Play needs a release before the object is reused, or its handlers would be
 * subscribed twice.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;

public class SoundItemPoolObject : MonoBehaviour
{
    public delegate void PoolReleaseDelegat();

    [SerializeField]
    private AudioSource _audioSource;

    public string SoundKey { get; private set; }
    public string SoundTag { get; private set; }
    public SoundGroup SoundGroup { get; private set; }
    public bool DontDestroyOnLoad { get; private set; }
    public float ClipLength => _audioSource.clip.length;

    private Action _callback;

    private PoolReleaseDelegat _releaseMethod;

    private float _cachedVolume;

    private SoundGroup _cachedSoundGroup;

    private float _volumeLevel = 1f;

    private Tween _stopTween;

    /// <summary>
    /// Only the first delegate is kept; later calls leave it unchanged. Returns this so calls can
    /// be chained.
    /// </summary>
    public SoundItemPoolObject SetDelegate(PoolReleaseDelegat callback)
    {
        if (_releaseMethod == null)
        {
            _releaseMethod = callback;
        }

        return this;
    }

    public SoundItemPoolObject Play(SoundItem soundItem, SoundGroup soundGroup, string tag, bool isLoop, bool dontDestroyOnLoad, Action callback = null)
    {        
        SoundManager.OnStopAllSounds += StopAllHandler;
        SoundManager.OnStopSoundGroup += StopSoundGroupHandler;
        SoundManager.OnStopSound += StopSoundHandler;
        SoundManager.OnChangeSoundGroupState += ChangeSoundGroupStateHandler;
        SoundManager.OnChangeSoundVolume += ChangeSoundVolumeHandler;

        SoundKey = soundItem.SoundId;
        SoundTag = tag;
        DontDestroyOnLoad = dontDestroyOnLoad;

        // The configured volume is the base that SetVolume scales by group state and level.
        _cachedVolume = soundItem.Volume;
        _cachedSoundGroup = soundGroup;
        _callback = callback;

        var clip = SoundManager.GetClip(soundItem.SoundId);
        if (clip != null)
        {
            _audioSource.clip = clip;
            _audioSource.loop = isLoop;

            // Resets the level, which a previous use of this pooled object may have faded down.
            SetVolume(1f);

            if (!isLoop)
            {
                // Looping clips get no end coroutine; they run until a stop event or a level load
                // releases them.
                StartCoroutine(EndSound(clip.length));
            }

            _audioSource.Play();
        }
        else
        {
            Debug.LogFormat("Start sound with null clip: {0}", soundItem.SoundId);
            // With no clip the object goes back to the pool at once and the callback is never
            // called.
            ReleaseObject();
        }

        return this;
    }

    /// <summary>
    /// A time of zero or more fades out and then stops; zero, as used by the stop-all and group
    /// handlers, still goes through the tween. Only a negative time stops at once. The fade always
    /// starts from full level, since the getter returns a local fixed at 1: with time 0.5, the
    /// level goes 1 to 0 in half a second, then the source stops and is released.
    /// </summary>
    private void Stop(float time)
    {
        if (time >= 0)
        {
            var soundVolume = 1.0f;
            _stopTween?.Kill();
            _stopTween = DOTween.To(() => soundVolume, (value) => {
                SetVolume(value);
            }, 0, time).OnComplete(() => {
                _audioSource.Stop();
                ReleaseObject();
            });
        }
        else
        {
            _audioSource.Stop();
            ReleaseObject();
        }
    }

    private void StopAllHandler() => Stop(0f);

    private void StopSoundGroupHandler(SoundGroup soundGroup)
    {
        if (_cachedSoundGroup == soundGroup)
        {
            Stop(0f);
        }
    }

    private void StopSoundHandler(SoundKeyType type, string value, float time)
    {
        switch (type)
        {
            // The when guards make a stop meant for another key or tag fall through and leave this
            // sound playing.
            case SoundKeyType.key when SoundKey == value:
                Stop(time);
                break;
            case SoundKeyType.tag when SoundTag == value:
                Stop(time);
                break;
        }
    }

    private IEnumerator EndSound(float clipLength)
    {
        yield return new WaitForSeconds(clipLength);

        // After the clip's length it keeps waiting frame by frame while the source still reports
        // playing, so the callback comes only once the sound has actually ended.
        while (_audioSource.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        // The callback runs before ReleaseObject, because releasing clears it.
        _callback?.Invoke();

        ReleaseObject();
    }

    private void ChangeSoundGroupStateHandler(SoundGroup soundGroup, bool state)
    {
        if(_cachedSoundGroup == soundGroup)
        {
            // Switching the group on sets the configured volume directly, without the current
            // level factor from SetVolume.
            _audioSource.volume = state ? _cachedVolume : 0f;
        }
    }

    private void ChangeSoundVolumeHandler(SoundKeyType keyType, string key, float volume, float time)
    {
        float vol = _volumeLevel;
        switch (keyType)
        {
            case SoundKeyType.key when key == SoundKey:
                // The tween ramps from the current level to the target over the given time.
                DOTween.To(() => vol, SetVolume, volume, time);
                break;
            case SoundKeyType.tag when key == SoundTag:
                DOTween.To(() => vol, SetVolume, volume, time);
                break;
        }
    }

    private void SetVolume(float volume)
    {
        _volumeLevel = Mathf.Clamp01(volume);
        // Example: configured 0.8, group on, level 0.5 gives 0.4; with the group off the result is
        // 0. A level of 1.3 is clamped to 1 first.
        _audioSource.volume = _cachedVolume * (SoundManager.GetSoundGroupState(_cachedSoundGroup) ? 1 : 0) * _volumeLevel;
    }

    public void ReleaseObject()
    {
        SoundManager.OnStopAllSounds -= StopAllHandler;
        SoundManager.OnStopSoundGroup -= StopSoundGroupHandler;
        SoundManager.OnStopSound -= StopSoundHandler;
        SoundManager.OnChangeSoundGroupState -= ChangeSoundGroupStateHandler;
        SoundManager.OnChangeSoundVolume -= ChangeSoundVolumeHandler;

        // Clearing the callback and clip leaves nothing from this sound on the object when the
        // pool hands it out again.
        _callback = null;
        _audioSource.clip = null;

        // A fading stop still running would otherwise stop and release the object's next sound;
        // a second stop replaces the first for the same reason.
        _stopTween?.Kill();
        StopAllCoroutines();
        // SoundManager only returns the object to the pool if the pool recognises it.
        SoundManager.ReleaseSound(this);
    }
}
