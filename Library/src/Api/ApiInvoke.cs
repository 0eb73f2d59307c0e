/*
 * Thin static wrappers that forward cookie and user-agent calls to the native WinInet and URLMon
 * functions on SafeNativeMethods and return their results directly. InternetSetCookieEx turns the
 * httpOnly switch into the native flag value. InternetGetCookieEx uses a grow-and-retry buffer:
 * one call with a fixed buffer, then a second call sized from what the first reported. No state is
 * kept between calls.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace Library.Api
{
    /// <summary>
    /// WinInet和URLMon的调用封装
    /// </summary>
    public static class ApiInvoke
    {
        #region URLMon.dll
        /// <summary>
        /// Session option id that ChangeUserAgent passes to UrlMkSetSessionOption to select the
        /// user-agent setting.
        /// </summary>
        private const int URLMON_OPTION_USERAGENT = 0x10000001;
        #endregion

        /// <summary>
        /// Cookie管理器，详细可以参考：http://support.microsoft.com/kb/901415/zh-cn
        /// </summary> 
        /// <param name="urlName">绝对URL地址</param>
        /// <param name="cookieName">Cookie名称</param>
        /// <param name="cookieValue">Cookie值</param>
        /// <returns>成功返回true</returns>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#")]
        public static bool InternetSetCookie(string urlName, string cookieName, string cookieValue)
        {
            return SafeNativeMethods.InternetSetCookie(urlName, cookieName, cookieValue);
        }

        /// <summary>
        /// Cookie管理器，详细可以参考：http://support.microsoft.com/kb/901415/zh-cn
        /// </summary>  
        /// <param name="urlName">绝对URL地址</param>
        /// <param name="cookieName">Cookie名称</param>
        /// <param name="cookieValue">Cookie值</param>
        /// <param name="httpOnly">仅限Http访问的Cookie（HttpOnly），脚本无法读取，可以减少XSS的危害，IE6及以上支持。
        /// 详细可以参考：http://msdn.microsoft.com/en-us/library/ms533046.aspx
        /// </param>
        /// <returns>成功返回true</returns> 
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#")]
        public static bool InternetSetCookieEx(string urlName, string cookieName, string cookieValue, bool httpOnly)
        {
            // 0x2000 is the same HttpOnly flag noted in InternetGetCookieEx; passing 0 sets an
            // ordinary cookie that scripts can read.
            return SafeNativeMethods.InternetSetCookieEx(urlName, cookieName, cookieValue, (httpOnly) ? 0x2000 : 0, IntPtr.Zero);
        }

        /// <summary>
        /// Cookie管理器，详细可以参考：http://support.microsoft.com/kb/901415/zh-cn
        /// </summary>  
        /// <param name="urlName">绝对URL地址</param>
        /// <returns></returns> 
        public static string InternetGetCookieEx(string urlName)
        {
            // Capacity of the first attempt, counted in characters; most cookie strings fit, so
            // the retry path is normally skipped.
            const int BUFFERSIZE = 1024;
            var lpdwSize = BUFFERSIZE;
            var s = new StringBuilder(lpdwSize);
            // lpdwSize goes in as the buffer capacity, and the retry below relies on the native
            // call writing the size it needs back into it.
            if (SafeNativeMethods.InternetGetCookieEx(
                urlName,
                null,
                s,
                ref lpdwSize,
                0x2000,
                IntPtr.Zero)) //如果想获取HttpOnly的cookie就需要指定INTERNET_COOKIE_HTTPONLY(0x2000)
            {
                return s.ToString(); //如果传入大小合适和数据，则立刻执行完成
            }
            // A negative size cannot size a buffer, and new StringBuilder with a negative capacity
            // would throw ArgumentOutOfRangeException, so null is returned instead.
            if (lpdwSize < 0)
            {
                return null;
            }
            // The second buffer is sized from the reported value; for example, a first call that
            // reports 3000 is retried with capacity 3000. If the first call failed for some other
            // reason and left the size too small, this retry also fails and null is returned.
            s = new StringBuilder(lpdwSize);
            if (SafeNativeMethods.InternetGetCookieEx(
                urlName,
                null,
                s,
                ref lpdwSize,
                0x2000,
                IntPtr.Zero))
            {
                return s.ToString(); //此时必然执行完成了    
            }
            return null;
        }

        /// <summary>
        /// Cookie管理器，详细可以参考：http://support.microsoft.com/kb/901415/zh-cn
        /// </summary>
        /// <returns></returns> 
        public static bool InternetClearAllPerSiteCookieDecisions()
        {
            return SafeNativeMethods.InternetClearAllPerSiteCookieDecisions();
        }

        /// <summary>
        /// WebBrowser更换Agent
        /// </summary> 
        /// <param name="userAgent"></param>
        /// <returns></returns>
        public static int ChangeUserAgent(string userAgent)
        {
            // The length is userAgent.Length, the character count, and a null userAgent throws
            // NullReferenceException here before any native call.
            return SafeNativeMethods.UrlMkSetSessionOption(URLMON_OPTION_USERAGENT, userAgent, userAgent.Length, 0);
        }
    }
}
