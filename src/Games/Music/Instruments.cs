namespace Games.Music
{
    /// <summary>
    /// 0 means no instrument chosen; every other member is a real instrument with its own holder.
    /// </summary>
    public enum Instruments
    {
        None = 0,
        Piano,
        Guitar,
        Drums
    }
}
