/*
 * Declares entry points into the Windows WinInet and URL Moniker libraries: writing and reading
 * cookies, clearing per-site cookie decisions and setting session options. The class holds no
 * logic of its own.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Library.Api
{
    /// <summary>
    /// WinInet和URLMon的平台调用声明
    /// </summary>
    internal static class SafeNativeMethods
    {
        /// <summary>
        /// SetLastError = true means that after a false result, the reason can be read with
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("wininet.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool InternetSetCookie(string lpszUrlName, string lpszCookieName, string lpszCookieData);

        [DllImport("wininet.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool InternetSetCookieEx(string lpszUrlName, string lpszCookieName, string lpszCookieData, int dwFlags, IntPtr dwReserved);

        /// <summary>
        /// On return, lpdwSize holds the size that was filled or that is needed. If the buffer is
        /// too small, the call returns false.
        /// </summary>
        [DllImport("wininet.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool InternetGetCookieEx(string lpszUrlName, string lpszCookieName, StringBuilder lpszCookieData, ref int lpdwSize, int dwFlags, IntPtr lpReserved);

        [DllImport("wininet.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool InternetClearAllPerSiteCookieDecisions();

        /// <summary>
        /// Unlike the WinInet calls, this one marshals pBuffer as ANSI and records no last error.
        /// Its result is an HRESULT.
        /// </summary>
        [DllImport("urlmon.dll", CharSet = CharSet.Ansi)]
        internal static extern int UrlMkSetSessionOption(int dwOption, string pBuffer, int dwBufferLength, int dwReserved);
    }
}
