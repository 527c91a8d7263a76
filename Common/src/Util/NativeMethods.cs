/*
 * Declares Win32 logon and handle-closing calls and wraps the logon token in a SafeHandle that the
 * runtime closes through CloseHandle.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace com.bravarex.piwis.Common.Util
{
    internal static class NativeMethods
    {
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword,
            int dwLogonType, int dwLogonProvider, out SafeTokenHandle phToken);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool CloseHandle(IntPtr handle);
    }

    /// <summary>
    /// A logon token that is closed with CloseHandle when it is released.
    /// </summary>
    public sealed class SafeTokenHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// The marshaller uses this private constructor to fill LogonUser's out parameter; passing
        /// true marks the handle as owned, so ReleaseHandle runs.
        /// </summary>
        private SafeTokenHandle() : base(true)
        {
        }

        protected override bool ReleaseHandle()
        {
            return NativeMethods.CloseHandle(handle);
        }
    }
}
