/*
 * Plays a SoundConfig note tree through coroutines. Each part gets one loop. For each measure,
 * that loop starts one coroutine per voice and waits until every voice has removed its name from a
 * shared list, then drops the measure. Voices play each named note with the current instrument's
 * sample, pitch and volume, then wait the note's length in seconds. Notes and measures are removed
 * from the config as they play. In auto mode the waits are timed with WaitForSeconds. In manual
 * mode the music advances only while DateTime.Now is before endPlayTime, which the Play overloads
 * with seconds push forward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Games.Music.Config;
using UnityEngine;
using Zenject;

namespace Games.Music {
    public class BaseMidiPlayer : MonoBehaviour, IMidiPlayer {
        [Inject] private List<InstrumentHolder>        _instruments;
        [Inject] private InstrumentSamplePlayer _instrumentPlayer;
        
        public Action OnPlayingComplete;
        
        private SoundConfig _soundConfig;
        
        private          Instruments  _currentInstrument = Instruments.None;
        
        /// <summary>
        /// Set by PrepearePlayer and cleared by ResetPlayer.
        /// </summary>
        private bool _playerPrepeared      = false;
        private bool _manualMode           = false;
        private bool _isPlaying            = false;
        private bool _completePlaying      = false;
        private     DateTime endPlayTime;

        private static Instruments GetRandomInstrument() {
            var values = Enum.GetValues(typeof(Instruments));
            // Range with int arguments excludes the upper bound, so the pick is index 1 to
            // Length−1 in Enum.GetValues order, which is sorted by underlying value; index 0 is
            // never chosen.
            return (Instruments) values.GetValue(UnityEngine.Random.Range(1, values.Length));
        }

        private float GetMidiLenght() {
            float result = 0;
            _soundConfig.Parts.ForEach(part => {
                part.Measures.ForEach(measure => {
                    // Per measure, the first voice's summed lengths ÷ division give beats, and ×60
                    // ÷ tempo gives seconds; e.g. lengths summing 8, division 2, tempo 120 give
                    // 60×8/2/120 = 2 s. First() throws on a measure with no voices.
                    result += 60 * measure.Voices.First().Notes.Sum(note => note.Lenght) / measure.division / _soundConfig.soundTempo;
                });
            });
            return result;
        }

        private void ResetPlayer() {
            // Stops every coroutine on this component, including part and voice loops from an
            // earlier prepare; measures and notes they already removed stay removed.
            StopAllCoroutines();
            _isPlaying = false;
            _completePlaying = false;
            _playerPrepeared = false;
        }

        public void SetInstrument() {
            SetInstrument(GetRandomInstrument());
        }
        
        public void SetInstrument(Instruments newInstrument) {
            _currentInstrument = newInstrument;
        }

        public void PrepearePlayer(SoundConfig newConfig) {
            PrepearePlayer(newConfig, GetRandomInstrument(), false);
        }
        
        public void PrepearePlayer(SoundConfig newConfig, bool autostart) {
            PrepearePlayer(newConfig, GetRandomInstrument(), autostart);
        }
        
        public void PrepearePlayer(SoundConfig newConfig, Instruments newInstrument) {
            PrepearePlayer(newConfig, newInstrument, false);
        }

        public void PrepearePlayer(SoundConfig newConfig, Instruments newInstrument, bool autostart) {
            ResetPlayer();
            _soundConfig = newConfig;
            // The length is only logged here and is not stored.
            Debug.LogFormat("Midi lenght: {0:#.00} sec", GetMidiLenght());
            
            SetInstrument(newInstrument);
            
            if(autostart) {
                _manualMode = false;
            } else {
                _manualMode = true;
                // One second in the past, so voice loops stay at their start until a Play call
                // sets a later end or leaves manual mode.
                endPlayTime = DateTime.Now.AddSeconds(-1);
            }
            
            // Playback coroutines start here, not in Play; Play only changes the mode and time
            // window they check.
            _soundConfig.Parts.ForEach(obj => StartCoroutine(PartPlayerLoop(obj)));
            _playerPrepeared = true;
        }

        public void Play() {
            if(_currentInstrument == Instruments.None) {
                SetInstrument();
            }
            _manualMode = false;
            
            _isPlaying = true;
        }
        
        public void Play(Instruments newInstrument) {
            SetInstrument(newInstrument);
            _manualMode = false;
            
            _isPlaying = true;
        }

        public void Play(float seconds) {
            if(_currentInstrument == Instruments.None) {
                SetInstrument();
            }
            _manualMode = true;
            // Each call sets a new window from now, e.g. 0.5 lets the music move on for half a
            // second of real time before pausing.
            endPlayTime = DateTime.Now.AddSeconds(seconds);
            
            _isPlaying = true;
        }
        
        public void Play(Instruments newInstrument, float seconds) {
            SetInstrument(newInstrument);
            _manualMode = true;
            endPlayTime = DateTime.Now.AddSeconds(seconds);
            
            _isPlaying = true;
        }
        
        private IEnumerator PartPlayerLoop(SoundPart part) {
            var partPlays = 0;
            // Each part keeps its own list, since every part names its voices Voice_0, Voice_1, ...
            var voicesStarted = new List<string>();
            while(true) {
                // First() throws if the part has no measures left.
                var currentMeasure = part.Measures.First();
                partPlays++;
                Debug.Log($"currently playing part: {partPlays} Time:{DateTime.Now.Millisecond}");

                voicesStarted.Clear();
                for(var voiceIndex = 0; voiceIndex < currentMeasure.Voices.Count; voiceIndex++) {
                    var voiceName = $"Voice_{voiceIndex}";
                    StartCoroutine(VoicePlayerLoop(voicesStarted, voiceName, currentMeasure.Voices[voiceIndex], currentMeasure.division, voiceIndex == 0));
                    voicesStarted.Add(voiceName);
                }

                // Passes once every voice loop of this measure has called CompleteVoicePlaying; a
                // measure with no voices passes at once.
                yield return new WaitUntil(() => voicesStarted.IsNullOrEmpty());
                
                // Drops the finished measure, so the next pass picks up the following one.
                part.Measures.RemoveAt(0);
                if(part.Measures.Count == 0) {
                    // Half a second of tail before marking the whole player complete; with several
                    // parts, whichever finishes first sets the flag.
                    yield return new WaitForSeconds(.5f);
                    _completePlaying = true;
                    
                    yield break;
                }
            }
        }

        private IEnumerator VoicePlayerLoop(List<string> voicesStarted, string voiceName, SoundVoice voice, float division, bool mainVoice = false) {
            // In manual mode, waits at the start until endPlayTime is in the future; autostart and
            // Play() leave manual mode and start at once.
            while(_manualMode && DateTime.Now > endPlayTime) {
                yield return new WaitForEndOfFrame();
            }
            
            var realYieldTime = 0f;
            var yieldTime = 0f;
            // Captured once per measure, so an instrument change takes effect on the next
            // measure's voices.
            var instrumentForPlayingVoice = _currentInstrument;
                
            while(true) {
                var soundNote = voice.Notes.First();
                // Each note is consumed, so a voice entered with at least one note ends after its
                // last note.
                voice.Notes.RemoveAt(0);
                    
                // An empty name is a rest: no sample plays, but its length is still waited.
                if(!string.IsNullOrEmpty(soundNote.Name)) {
                    var holder = _instruments.Find(instrumentInList => instrumentInList.InstrumentName == instrumentForPlayingVoice);
                    var sample = holder.GetNote(soundNote.Name);
                    var pitch = holder.Pitch;
                    var volume = holder.Volume;
                    _instrumentPlayer.PlaySample(sample, pitch, volume);
                }
                
                // Seconds = length ÷ division ÷ tempo × 60, minus the previous wait's overshoot.
                // Example: length 1, division 1, tempo 120 gives 0.5 s; if the previous 0.5 s wait
                // took 0.52 s, this one targets 0.48 s.
                yieldTime = soundNote.Lenght / division / _soundConfig.soundTempo * 60 - (realYieldTime - yieldTime);
                    
                if(_manualMode) {
                    // Zero-length notes skip the wait, so they sound together with the next note.
                    if(soundNote.Lenght > 0) {
                        while(true) {
                            // Outside the window this loop only waits frames, pausing the voice
                            // mid-note; time counts down only while inside it.
                            if(DateTime.Now < endPlayTime) {
                                if(yieldTime > 0) {
                                    var currentTime = DateTime.Now;
                                    yield return new WaitForEndOfFrame();
                                        
                                    var frameYieldTime = (float) (DateTime.Now - currentTime).TotalSeconds;
                                    // Leaves yieldTime at zero or below, and that negative
                                    // remainder is carried into the next note's target because
                                    // realYieldTime stays 0 in this mode.
                                    yieldTime -= frameYieldTime;
                                        
                                    if(mainVoice) {
                                        // Only voice 0 adds to _soundLenght, so it sums the time
                                        // spent waiting on notes.
                                        _soundLenght += frameYieldTime;
                                    }
                                } else {
                                    break;
                                }
                            } else {
                                yield return new WaitForEndOfFrame();
                            }
                        }
                    }
                } else {
                    if(soundNote.Lenght > 0) {
                        var currentTime = DateTime.Now;
                        yield return new WaitForSeconds(yieldTime);

                        // The measured real wait, used by the next note's formula to make up for
                        // frame rounding.
                        realYieldTime = (float) (DateTime.Now - currentTime).TotalSeconds;
                    }
                }
                    
                if(voice.Notes.Count == 0) {
                    CompleteVoicePlaying(voicesStarted, voiceName);
                    yield break;
                }
            }
        }

        private float _soundLenght;
        private void CompleteVoicePlaying(List<string> voicesStarted, string voiceName) {
            // Removing the name lets the part loop's WaitUntil pass once all voices of the measure
            // are done.
            voicesStarted.Remove(voiceName);
        }
    }
}
