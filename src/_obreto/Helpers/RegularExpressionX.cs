using System.Text.RegularExpressions;

namespace _obreto.Helpers
{
    public class RegularExpressionX
    {
        public static bool IsMatch(string sourceText, string regularExpressionPattern)
        {
            // Empty text never matches, even for a pattern like ".*" that would match an empty
            // string, and null text never reaches Regex.
            if (string.IsNullOrEmpty(sourceText))
            {
                return false;
            }

            // Matching ignores case, so "acme" finds "ACME".
            return Regex.IsMatch(sourceText, regularExpressionPattern, RegexOptions.IgnoreCase);
        }

        public static MatchCollection Matches(string sourceText, string regularExpressionPattern)
        {
            if (string.IsNullOrEmpty(sourceText))
            {
                // Callers get null here, not an empty collection, and must check before using
                // Count.
                return null;
            }

            return Regex.Matches(sourceText, regularExpressionPattern, RegexOptions.IgnoreCase);
        }
    }
}
