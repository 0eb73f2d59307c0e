/*
 * Checks the cookie and user-agent wrappers in ApiInvoke. Cookies set for a host must be read back
 * joined as "name=value; name=value". A later value for the same name must replace the earlier one
 * in place. An oversized value must come back whole.
 */
using System;
using Library.Api;
using Xunit;

namespace Zalroza.Tests
{
    public class ApiTests
    {
        [Fact]
        public void Cookies_SetOnAHost_ReadBackTogether()
        {
            Assert.True(ApiInvoke.InternetSetCookie("http://shop.example/cart", "sid", "42"));
            // The upper-case host, the port and the "; path=/" attribute must still reach
            // shop.example, and only "lang=zh" must be read back.
            Assert.True(ApiInvoke.InternetSetCookie("http://SHOP.example:8080/", "lang", "zh; path=/"));
            Assert.True(ApiInvoke.InternetSetCookie("http://shop.example/", "sid", "43"));
            // sid was set again after lang, yet it keeps its first position, so a repeated name
            // replaces the stored value rather than appending it.
            Assert.Equal("sid=43; lang=zh", ApiInvoke.InternetGetCookieEx("http://shop.example/login"));
            Assert.Null(ApiInvoke.InternetGetCookieEx("http://other.example/"));
            Assert.True(ApiInvoke.InternetClearAllPerSiteCookieDecisions());
        }

        [Fact]
        public void InternetSetCookieEx_KeepsHttpOnlyCookies()
        {
            // The fourth argument is true for token and false for theme, and both cookies are
            // still expected in the read.
            Assert.True(ApiInvoke.InternetSetCookieEx("https://secure.example/", "token", "abc", true));
            Assert.True(ApiInvoke.InternetSetCookieEx("https://secure.example/", "theme", "dark", false));
            Assert.Equal("token=abc; theme=dark", ApiInvoke.InternetGetCookieEx("https://secure.example/app"));
        }

        [Fact]
        public void InternetGetCookieEx_RetriesWithTheSizeNeeded()
        {
            // The expected read is "blob=" followed by all 3000 characters, with nothing cut off.
            var value = new string('v', 3000);
            Assert.True(ApiInvoke.InternetSetCookie("http://big.example/", "blob", value));
            Assert.Equal("blob=" + value, ApiInvoke.InternetGetCookieEx("http://big.example/"));
        }

        [Fact]
        public void ChangeUserAgent_ReturnsSuccess()
        {
            // 0 is the expected return for success.
            Assert.Equal(0, ApiInvoke.ChangeUserAgent("Mozilla/5.0 (Test)"));
        }
    }
}
