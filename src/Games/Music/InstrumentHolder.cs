/*
 * Holds one instrument's note clips with its pitch and volume, which default to 1. GetNote finds a
 * clip by its asset name. It can first raise the note's trailing digit by 1, 2 or both, and it
 * returns null after logging when no clip matches.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Games.Music {
    public class InstrumentHolder : MonoBehaviour {
        [SerializeField] private Instruments instrumentName;
        
        [SerializeField] private bool noteHack;
        [SerializeField] private bool noteDoubleHack;
        
        [SerializeField] private List<AudioClip> instrumentNotes;

        [SerializeField] private float pitch = 1;
        [SerializeField] private float volume = 1;
        
        public Instruments InstrumentName => instrumentName;

        public float Pitch => pitch;

        public float Volume => volume;

        public bool NoteHack {
            get => noteHack;
            set => noteHack = value;
        }

        public bool NoteDoubleHack {
            get => noteDoubleHack;
            set => noteDoubleHack = value;
        }

        public AudioClip GetNote(string noteName) {
            if(noteHack) {
                // Only the last character is parsed as a number, e.g. "C4" becomes "C5"; a name
                // ending in a non-digit makes int.Parse throw, and "A9" becomes "A10".
                noteName = noteName.Substring(0, noteName.Length - 1) + (int.Parse(noteName.Substring(noteName.Length - 1)) + 1);
            }
            
            if(noteDoubleHack) {
                // Applied after the single step, so with both flags "C4" becomes "C5" and then
                // "C7".
                noteName = noteName.Substring(0, noteName.Length - 1) + (int.Parse(noteName.Substring(noteName.Length - 1)) + 2);
            }
            
            // Matches the clip's asset name exactly, including case.
            var result = instrumentNotes.Find(note => note.name == noteName);
            if(result == null)
                Debug.LogFormat("<color=red>Instrument: {0}, Note: {1} NOT FOUND</color>", instrumentName.ToString(), noteName);
            return result;
        }
    }
}
