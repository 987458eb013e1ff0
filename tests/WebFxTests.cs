/*
 * xUnit tests that pin down WebFx's helpers for query strings, URL paths, HTML tag stripping and
 * host names. Each case passes fixed inputs and compares the result with an exact string, a
 * pattern or an expected exception. The tests share no state.
 */
using System;
using Xunit;

namespace syntax.Tests
{
    public class WebFxTests
    {
        /// <summary>
        /// The first address has no question mark, so its first ampersand becomes one. The second
        /// already has one and must come back unchanged.
        /// </summary>
        [Theory]
        [InlineData("page&a=1&b=2", "page?a=1&b=2")]
        [InlineData("p?a=1&b=2", "p?a=1&b=2")]
        public void CorrectUrlParameters_TurnsOnlyTheFirstAmpersandIntoQuestionMark(string url, string expected)
        {
            Assert.Equal(expected, WebFx.CorrectUrlParameters(url));
        }

        [Fact]
        public void RemoveUrlParameter_RemovesThePairWithItsDelimiter()
        {
            // The remaining pair keeps its leading ampersand, so callers pass the result through
            // CorrectUrlParameters.
            Assert.Equal("p&b=2", WebFx.RemoveUrlParameter("p?a=1&b=2", "a"));
            // "A" matches "a" and "b" matches "B", so names must match regardless of case.
            Assert.Equal("p&c=3", WebFx.RemoveUrlParameters("p?a=1&B=2&c=3", new[] { "A", "b" }));
            // Brackets in a name must match literally.
            Assert.Equal("p&b=2", WebFx.RemoveUrlParameter("p?a[]=1&b=2", "a[]"));
        }

        [Fact]
        public void UrlAppendUniqueID_AppendsTheLocalTimeToTenThousandthsOfASecond()
        {
            // Only the count of digits is checked, because the value changes on every call.
            Assert.Matches(@"^p\?x=1&t=\d{18}$", WebFx.UrlAppendUniqueID("t", "p?x=1"));
        }

        [Fact]
        public void UrlAppendParameter_EscapesTheValue()
        {
            // A space becomes %20 and & becomes %26, so the value cannot split into a second pair.
            Assert.Equal("p?v=a%20b%26c", WebFx.UrlAppendParameter("p", "v", "a b&c"));
        }

        /// <summary>
        /// In the second case, a leading "?&amp;" on an address with no query must collapse to a
        /// single "?".
        /// </summary>
        [Theory]
        [InlineData("p?x=1", "&y=2", "p?x=1&y=2")]
        [InlineData("p", "?&y=2", "p?y=2")]
        public void UrlAppendQuerystring_ChoosesTheSeparatorWithoutDoublingIt(string url, string querystring, string expected)
        {
            Assert.Equal(expected, WebFx.UrlAppendQuerystring(url, querystring));
        }

        [Fact]
        public void RemoveHtmlFromString_RemovesTagsAlsoAcrossLines()
        {
            Assert.Equal("ab", WebFx.RemoveHtmlFromString("<b>a</b><p\nclass='x'>b</p>"));
        }

        /// <summary>
        /// "HTTP" must give http, so the protocol is compared without regard to case. An https
        /// address with an empty query gets port 443 and no "?". Any other protocol gives only "?"
        /// plus the query, or "" when the query is null.
        /// </summary>
        [Theory]
        [InlineData("HTTP", "a=1", "http://host/p?a=1")]
        [InlineData("https", "", "https://host:443/p")]
        [InlineData("ftp", "a=1", "?a=1")]
        [InlineData("ftp", null, "")]
        public void SwitchUrlProtocol_BuildsTheAddressForHttpAndHttpsOnly(string protocol, string querystring, string expected)
        {
            Assert.Equal(expected, WebFx.SwitchUrlProtocol(protocol, "host", "/p", querystring));
        }

        [Fact]
        public void UrlPathCombine_LeavesOneSlashAtEachSeam()
        {
            Assert.Equal(new Uri("http://h/a/b/c"), WebFx.UrlPathCombine(new Uri("http://h/a/"), new[] { "/b", "c" }));
            // "H" comes back as "h".
            Assert.Equal("http://h/a/b", WebFx.UrlPathCombine("http://H/a/", new[] { "/b" }));
            Assert.Equal("a/b/c", WebFx.UrlPathCombine(new[] { "a/", "/b", "c" }));
            Assert.Equal("a/b", WebFx.UrlPathCombine("a/", "/b"));
            // An empty segment adds no extra slash.
            Assert.Equal("a/b", WebFx.UrlPathCombine("a", "", "b"));
        }

        [Fact]
        public void UrlPathCombine_ThrowsForARelativeBaseOrNoSegments()
        {
            Assert.Throws<UriFormatException>(() => WebFx.UrlPathCombine("a", new[] { "b" }));
            Assert.Throws<InvalidOperationException>(() => WebFx.UrlPathCombine(new string[0]));
        }

        /// <summary>
        /// "u%20x" comes back decoded as "u x". The path, query and fragment are dropped, and the
        /// default port 80 is omitted.
        /// </summary>
        [Theory]
        [InlineData("http://u%20x@example.com:8080/p?q=1#f", "http://u x@example.com:8080")]
        [InlineData("http://example.com:80/p", "http://example.com")]
        public void GetBaseUrl_KeepsSchemeUserInfoHostAndNonDefaultPort(string url, string expected)
        {
            Assert.Equal(expected, WebFx.GetBaseUrl(new Uri(url)));
        }

        /// <summary>
        /// Passing false drops "www". The port and query never appear in the result, and input that
        /// is not an address gives "".
        /// </summary>
        [Theory]
        [InlineData("http://www.example.com/path", true, "www.example.com")]
        [InlineData("http://www.example.com/path", false, "example.com")]
        [InlineData("http://www.example.com:8080/path", true, "www.example.com")]
        [InlineData("http://example.com?q=1", false, "example.com")]
        [InlineData("not an address", true, "")]
        public void ExtractDomainFromUrl_SplitsSubdomainsFromTheDomain(string url, bool includeSubdomains, string expected)
        {
            Assert.Equal(expected, WebFx.ExtractDomainFromUrl(url, includeSubdomains));
        }
    }
}
