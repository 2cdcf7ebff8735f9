/*
 * Plain data tree for the MIDI player: a config holds the tempo and parts, parts hold measures,
 * measures hold a division and voices, and voices hold named notes with lengths; all lists start
 * empty.
 */
using System.Collections.Generic;

namespace Games.Music.Config {
    public class SoundConfig {
        public float soundTempo;
        public List<SoundPart> Parts = new List<SoundPart>();
    }
    
    public class SoundPart {
        public List<SoundMeasure> Measures = new List<SoundMeasure>();
    }

    public class SoundMeasure {
        public float division;
        public List<SoundVoice> Voices = new List<SoundVoice>();
    }
    
    public class SoundVoice {
        public List<SoundNote> Notes = new List<SoundNote>();
    }
    
    public class SoundNote {
        public string Name;
        public float Lenght;
    }
}
