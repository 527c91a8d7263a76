/*
 * Logs on with the given Windows credentials and impersonates the resulting token on the current
 * thread for as long as the object lives. Disposing it ends the impersonation and releases the
 * token, so it belongs in a using block.
 */
using System;
using System.Security.Permissions;
using System.Security.Principal;

namespace com.bravarex.piwis.Common.Util
{
    /// <summary>
    /// On non domain pcs this object will be impersonated to the local admin context, 
    /// so access to secured resources will be possible
    /// </summary>
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class Impersonation : IDisposable
    {
        private const int LOGON32_LOGON_NEW_CREDENTIALS = 9;

        private readonly SafeTokenHandle _handle;
        private readonly WindowsImpersonationContext _context;

        public Impersonation(string username, string password)
        {
            // Domain defaults to this machine. "HOST\svc" or "HOST/svc" gives domain HOST and user
            // svc, and a name containing @ is passed with a null domain as a principal name.
            string domain = Environment.MachineName;
            string[] split = username.Split('\\', '/');
            if (split.Length > 1)
            {
                domain = split[0];
                username = split[1];
            }

            if(username.Contains("@"))
            {
                domain = null;
            }

            Logging.Logger.LogDebug(@"Going to call LogonUser() user: {0}, domain: {1}, password: {2}", username, domain, new string('*', password.Length));
            bool success = NativeMethods.LogonUser(username, domain, password, LOGON32_LOGON_NEW_CREDENTIALS, 0, out _handle);
            if (!success)
            {
                int errorCode = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
                throw new ApplicationException(string.Format("Could not impersonate the elevated user.  LogonUser returned error code {0}.", errorCode));
            }

            _context = WindowsIdentity.Impersonate(_handle.DangerousGetHandle()); 
        }

        public void Dispose()
        {
            // The impersonation is reverted before the token it depends on is released.
            _context.Dispose();
            _handle.Dispose();
        }
    }
}
