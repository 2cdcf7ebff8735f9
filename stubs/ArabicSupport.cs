// Stand-in for the "Arabic Support for Unity" plug-in (ArabicSupport.ArabicFixer). Not its code; written from this game's callers.
namespace ArabicSupport
{
    public class ArabicFixer
    {
        /// <summary>No package here does Arabic letter shaping, so the text is returned as it is.</summary>
        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers) => str;
    }
}
