/*
 * Each PlayInstrument call plays the set player with this instrument for half a second.
 */
using UnityEngine;

namespace Games.Music {
    public class InstrumentButton : MonoBehaviour {
        [SerializeField] private BaseMidiPlayer manualPlayer;
        [SerializeField] private Instruments instrumentName;
        
        private void PlayInstrument() => manualPlayer.Play(instrumentName, .5f);
    }
}
