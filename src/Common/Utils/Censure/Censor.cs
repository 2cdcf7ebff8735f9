/*
 * Reports whether text begins with an obscene word: each pattern in CensorDictionary.Badwords is
 * tried alone, then behind every prefix pattern, ignoring case, and the first match returns true.
 */
using System.Text.RegularExpressions;

namespace Common.Utils.Censure
{
    public static class Censor
    {
        public static bool ContainsObsceneLanguage(string str)
        {
            foreach (var badword in CensorDictionary.Badwords)
            {
                // The ^ anchor ties each test to the start of the whole string, so a word later in
                // the text is not matched; a new Regex is built for every test.
                if (new Regex($@"^{badword}", RegexOptions.IgnoreCase).IsMatch(str))
                {
                    return true;
                }

                foreach (var pretex in CensorDictionary.Pretex)
                {
                    if (new Regex($@"^{pretex}{badword}", RegexOptions.IgnoreCase).IsMatch(str))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
