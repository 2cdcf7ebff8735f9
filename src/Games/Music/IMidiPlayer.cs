namespace Games.Music
{
    /// <summary>
    /// Lets the song advance on the given instrument for the given number of seconds.
    /// </summary>
    public interface IMidiPlayer
    {
        void Play(Instruments newInstrument, float seconds);
    }
}
