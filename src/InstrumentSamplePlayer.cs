/*
 * Plays audio clips on pooled AudioSources. Each PlaySample takes a source from the pool, sets its
 * clip, pitch and volume, and starts it. A coroutine then gives the source back to the pool once
 * it stops playing, so overlapping notes use separate sources.
 */
using System.Collections;
using UnityEngine;
using Zenject;

public class InstrumentSamplePlayer : MonoBehaviour {
    [Inject] private DiContainer _diContainer;
    
    [SerializeField] private Transform _audioSourcePrefab;

    private GenericPool<AudioSource> _audioSourcesPool;

    private void OnEnable() {
        // Made on the first enable only, with 5 as the initial pool size; later enables keep it.
        if (_audioSourcesPool == null)
            _audioSourcesPool = new GenericPool<AudioSource>(_diContainer, _audioSourcePrefab.gameObject, 5, transform);
    }

    public void PlaySample(AudioClip sample, float pitch, float volume) {
        var source = _audioSourcesPool.GetObjectFromPool();
        
        source.clip = sample;
        source.pitch = pitch;
        source.volume = volume;
        
        source.Play();
        StartCoroutine(WaitUntilSampleFinishPlaying(source));
    }

    private IEnumerator WaitUntilSampleFinishPlaying(AudioSource audioSource) {
        // Checked once per frame, so a source returns to the pool on the first frame after its
        // clip ends.
        yield return new WaitUntil(() => !audioSource.isPlaying);
        _audioSourcesPool.ReleaseObject(audioSource);
    }
}
