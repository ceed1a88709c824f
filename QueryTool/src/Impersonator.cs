using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace QueryTool
{
    /// <summary>
    /// Win32 logon types passed as dwLogonType to LogonUser; the values must match the Win32
    /// constants.
    /// </summary>
    public enum LogonType
    {
        LOGON32_LOGON_NETWORK = 3,
    }

    /// <summary>
    /// Runs the current thread as another Windows user from construction on, so that a SQL Server
    /// connection with integrated security signs in as that user.
    /// </summary>
    public class Impersonator : IDisposable
    {
        private readonly WindowsImpersonationContext _context;

        public Impersonator(string userName, string domainName, string password, LogonType logonType, LogonProvider logonProvider)
        {
            IntPtr token = IntPtr.Zero;
            IntPtr duplicate = IntPtr.Zero;
            try
            {
                if (Win32NativeMethods.LogonUser(userName, domainName, password, (int)logonType, (int)logonProvider, ref token) == 0)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
                if (Win32NativeMethods.DuplicateToken(token, (int)ImpersonationLevel.SecurityImpersonation, ref duplicate) == 0)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
                using (var identity = new WindowsIdentity(duplicate))
                {
                    _context = identity.Impersonate();
                }
            }
            finally
            {
                if (token != IntPtr.Zero)
                {
                    Win32NativeMethods.CloseHandle(token);
                }
                if (duplicate != IntPtr.Zero)
                {
                    Win32NativeMethods.CloseHandle(duplicate);
                }
            }
        }

        /// <summary>
        /// Ends the impersonation, so the thread runs as its own user again.
        /// </summary>
        public void Dispose()
        {
            _context.Dispose();
        }
    }
}
