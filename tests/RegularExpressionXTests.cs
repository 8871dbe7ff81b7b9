using _obreto.Helpers;
using Xunit;

namespace Security.Tests
{
    public class RegularExpressionXTests
    {
        [Fact]
        public void IsMatchAndMatches_IgnoreCase()
        {
            Assert.True(RegularExpressionX.IsMatch("Invoice from ACME", "acme"));
            Assert.False(RegularExpressionX.IsMatch("Invoice from ACME", "receipt"));
            // Both "Mail" and "mail" count, because case is ignored.
            Assert.Equal(2, RegularExpressionX.Matches("Mail and mail", "MAIL").Count);
        }

        [Fact]
        public void EmptyText_NeverMatches()
        {
            // ".*" would match an empty string, but empty text is rejected before matching.
            Assert.False(RegularExpressionX.IsMatch(string.Empty, ".*"));
            // Null text gives null, not an empty collection.
            Assert.Null(RegularExpressionX.Matches(null, ".*"));
        }
    }
}
