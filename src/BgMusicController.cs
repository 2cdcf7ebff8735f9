/*
 * Starts background music from a list of sound ids. A single id is played through PlayMusic. With
 * several ids, it picks a random id different from the one played last, plays it under the music
 * tag, passes Start itself as the last argument, and applies MusicVolume.
 */
using System.Collections.Generic;
using UnityEngine;

public class BgMusicController : MonoBehaviour
{
    public static float MusicVolume = 1;

    private string oldMusic;

    [SerializeField] private List<string> _soundId = new List<string>();

    private void Start()
    {
        if (_soundId.IsNullOrEmpty())
            return;

        if (_soundId.Count == 1)
        {
            SoundManager.PlayMusic(_soundId.GetRandomItem());
        }
        else
        {
            string music = _soundId.FindAll(obj => obj != oldMusic).GetRandomItem();
            SoundManager.PlaySound(music, SoundGroup.music, 
                SoundManager.MusicTag, false, false, Start);
            SoundManager.ChangeSoundVolume(SoundKeyType.tag, 
                SoundManager.MusicTag, MusicVolume, 0);
            oldMusic = music;
        }
    }
}
