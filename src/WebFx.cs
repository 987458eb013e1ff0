/*
 * Static helpers that edit query strings and build web addresses, with no state shared between
 * calls. The append helpers chain: the unique-ID call formats the current time, the parameter
 * append escapes the value, and the querystring append chooses '?' or '&' depending on whether the
 * address already holds a '?'. Protocol switching builds an absolute address from its parts and
 * reuses that same append step. The path joins fold segments left to right, leaving one slash at
 * each seam, and the domain extractor splits a host with a regex.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace syntax
{
    public static class WebFx
    {
        #region URL Correction

        public static string CorrectUrlParameters(string url)
        {
            // Only the first '&' becomes '?', so "page&a=1&b=2" turns into "page?a=1&b=2"; an
            // address that already has a '?' is returned unchanged.
            if (url.Contains("&") && !url.Contains("?"))
            {
                return new Regex("&").Replace(url, "?", 1);
            }

            return url;
        }

        public static string RemoveUrlParameters(string url, string[] parameterNames)
        {
            foreach (var name in parameterNames)
            {
                url = RemoveUrlParameter(url, name);
            }

            return url;
        }

        public static string RemoveUrlParameter(string url, string parameterName)
        {
            // The name is escaped before it goes into the pattern, and the delimiter before it is
            // removed too, so removing "a" from "p?a=1&b=2" yields "p&b=2", which
            // CorrectUrlParameters turns back into "p?b=2".
            return Regex.Replace(
                url,
                string.Format(@"[\?&]{0}=[^&]*", Regex.Escape(parameterName)),
                string.Empty,
                RegexOptions.IgnoreCase);
        }

        public static string UrlAppendUniqueID(string pName, string url)
        {
            // Local time to ten-thousandths of a second; two calls within the same tick give the
            // same value.
            return WebFx.UrlAppendParameter(url, pName, DateTime.Now.ToString("yyyyMMddHHmmssffff"));
        }

        public static string UrlAppendParameter(string url, string pName, string pValue)
        {
            return WebFx.UrlAppendQuerystring(url, pName + "=" + Uri.EscapeDataString(pValue));
        }

        public static string UrlAppendQuerystring(string url, string querystring)
        {
            if (url.Contains("?"))
            {
                // Leading '?' and '&' are trimmed from the querystring so the chosen separator is
                // not doubled: "p?x=1" plus "&y=2" gives "p?x=1&y=2".
                return url + @"&" + querystring.TrimStart(new[] { '?', '&' });
            }

            return url + @"?" + querystring.TrimStart(new[] { '?', '&' });
        }

        public static string RemoveHtmlFromString(string txt)
        {
            // The lazy match removes each tag from '<' to the nearest '>', even across newlines,
            // and keeps the text between tags.
            return Regex.Replace(txt, @"<(.|\n)*?>", string.Empty);
        }

        #endregion
        
        #region URL Switching

        public static string SwitchUrlProtocol(string switchToProtocol, string servername, string url, string querystring)
        {
            string newUrl = string.Empty;

            // Any value other than http or https leaves newUrl empty, so the result is only "?"
            // plus the querystring, or an empty string.
            switchToProtocol = switchToProtocol.ToLower();

            if (switchToProtocol == "http")
            {
                newUrl = "http://" + servername + url;
            }
            else if (switchToProtocol == "https")
            {
                // The url is appended straight after the server name and port, so any separating
                // slash has to come from url itself.
                newUrl = "https://" + servername + ":443" + url;
            }

            if (!string.IsNullOrEmpty(querystring))
            {
                newUrl = WebFx.UrlAppendQuerystring(newUrl, querystring);
            }

            return newUrl;
        }

        #endregion

        #region URL Path Combine

        public static Uri UrlPathCombine(Uri baseUri, string[] paths)
        {
            return new Uri(paths.Aggregate(
                baseUri.AbsoluteUri,
                (current, path) => string.Format("{0}/{1}", current.TrimEnd(new[] { '/' }), path.TrimStart(new[] { '/' }))));
        }

        public static string UrlPathCombine(string baseUrl, string[] paths)
        {
            // Passing the result through Uri throws if it is not an absolute address, and returns
            // the normalized text otherwise.
            return new Uri(paths.Aggregate(
                baseUrl,
                (current, path) => string.Format("{0}/{1}", current.TrimEnd(new[] { '/' }), path.TrimStart(new[] { '/' })))).ToString();
        }

        public static string UrlPathCombine(string[] paths)
        {
            // The first segment seeds the fold, and an empty array makes Aggregate throw.
            return paths.Aggregate(
                (current, path) => string.Format("{0}/{1}", current.TrimEnd(new[] { '/' }), path.TrimStart(new[] { '/' })));
        }

        public static string UrlPathCombine(string baseUrl, string path)
        {
            return string.Format("{0}/{1}", baseUrl.TrimEnd(new[] { '/' }), path.TrimStart(new[] { '/' }));
        }

        public static string UrlPathCombine(string baseUrl, string path1, string path2)
        {
            // Null or empty parts are dropped before joining, so ("a", "", "b") gives "a/b".
            return UrlPathCombine(new[] { baseUrl, path1, path2 }.Where(x => !string.IsNullOrEmpty(x)).ToArray());
        }

        #endregion

        #region URL

        // http://example.com:80/
        public static string GetBaseUrl(Uri uri)
        {
            // Path, query and fragment are left out, and the result is unescaped.
            return uri.GetComponents(
                UriComponents.Host | UriComponents.Port | UriComponents.Scheme | UriComponents.UserInfo,
                UriFormat.Unescaped);
        }

        public static string ExtractDomainFromUrl(string url, bool includeSubdomains)
        {
            string strDomain = string.Empty;

            const string Pattern = @"^(?:(\w+?):)?\/\/?((?:[a-zA-Z0-9\-]+\.){0,2})([a-zA-Z0-9\-]+\.[a-zA-Z0-9\-]+[^\/:?#]*)([\/:?#].*)?$";

            var m = Regex.Match(url, Pattern, RegexOptions.None);
            if (m.Success)
            {
                var subdomain = m.Groups[2].Success ? m.Groups[2].Value : string.Empty;
                var domain = m.Groups[3].Value;

                if (includeSubdomains)
                {
                    strDomain = subdomain + domain;
                }
                else
                {
                    strDomain = domain;
                }
            }

            // Input that does not match gives an empty string.
            return strDomain;
        }

        #endregion
    }
}
