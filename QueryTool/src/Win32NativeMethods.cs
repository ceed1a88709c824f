using System;
using System.Runtime.InteropServices;
using System.Security.Principal;


namespace QueryTool
{
    /// <summary>
    /// Return values follow the Win32 style: nonzero int or true means success; on failure call
    /// Marshal.GetLastWin32Error for the reason.
    /// </summary>
    internal static class Win32NativeMethods
    {
        /// <summary>
        /// The token written to phToken must be released with CloseHandle.
        /// </summary>
        [DllImport( "advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "LogonUser" )]
        public static extern int LogonUser( string lpszUserName, string lpszDomain, string lpszPassword,
                                            int dwLogonType, int dwLogonProvider, ref IntPtr phToken );

        /// <summary>
        /// impersonationLevel takes an ImpersonationLevel value cast to int; the new token also
        /// needs CloseHandle.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "DuplicateToken")]
        public static extern int DuplicateToken( IntPtr hToken, int impersonationLevel, ref IntPtr hNewToken );


        // Closes an open handle
        [DllImport("kernel32.dll", CharSet=CharSet.Auto)]
        public static extern bool CloseHandle(IntPtr handle);

        // Attaches to the console of a process; -1 (ATTACH_PARENT_PROCESS) is the parent's
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool AttachConsole(int dwProcessId);

        // Opens a new console for this process
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool AllocConsole();

        // Detaches this process from its console
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool FreeConsole();
    }

    /// <summary>
    ///     Use only if not using the default logged on user.  
    /// </summary>
    public enum LogonProvider
    {
        /// <summary>Use the standard logon provider for the system.
        /// The default security provider is negotiate, unless you pass NULL for the domain name and the user name
        /// is not in UPN format. In this case, the default provider is NTLM.
        /// NOTE: Windows 2000/NT:   The default security provider is NTLM.</summary>
        LOGON32_PROVIDER_DEFAULT = 0,
        /// <summary>
        /// Values are passed as dwLogonProvider and must match the Win32 constants exactly.
        /// </summary>
        LOGON32_PROVIDER_WINNT35 = 1,
        LOGON32_PROVIDER_WINNT40 = 2,
        LOGON32_PROVIDER_WINNT50 = 3,
    }

    /// <summary>
    ///     Use only if not using the default identity.
    /// </summary>
    public enum ImpersonationLevel
    {
        /// <summary>
        /// Order and numbers match the Win32 SECURITY_IMPERSONATION_LEVEL, so they must not be
        /// renumbered.
        /// </summary>
        SecurityAnonymous = 0,
        SecurityIdentification = 1,
        SecurityImpersonation = 2,
        SecurityDelegation = 3,
    }
}
