// Stand-in for UserClassLibrary, which no package registry serves: reads the cookies that this
// process's embedded browser holds. Here the browser is the mono-webkit stand-in, whose cookie jar
// is Mono.WebKit.WebBrowser.Cookies.
using System;
using System.Collections.Generic;
using System.Net;

namespace UserClassLibrary.GetFullCookie
{
    public static class FullWebBrowserCookie
    {
        /// <summary>
        /// The browser's cookies for the address as one Cookie header value ("a=1; b=2"). Session
        /// (HttpOnly) cookies, which a page's script cannot read, are included when asked for.
        /// </summary>
        public static string GetCookieInternal(Uri uri, bool includeHttpOnly)
        {
            List<string> pairs = new List<string>();
            foreach (Cookie cookie in Mono.WebKit.WebBrowser.Cookies.GetCookies(uri))
            {
                if (includeHttpOnly || !cookie.HttpOnly)
                {
                    pairs.Add(cookie.Name + "=" + cookie.Value);
                }
            }
            return string.Join("; ", pairs);
        }
    }
}
