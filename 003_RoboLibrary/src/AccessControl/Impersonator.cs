/*
 * Logs on with LogonUser through P/Invoke as an interactive logon, wraps the resulting token in a
 * WindowsIdentity and impersonates it at once. Dispose undoes the impersonation first, then
 * releases the identity and the token.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;
using Microsoft.Win32.SafeHandles;

namespace RoboLibrary.AccessControl
{
    /// <summary>
    /// Runs the calling thread as another account, from construction until Dispose.
    /// </summary>
    public class Impersonator : IDisposable
    {
        private const int LOGON32_LOGON_INTERACTIVE = 2;
        private const int LOGON32_PROVIDER_DEFAULT = 0;

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LogonUser(string lpszUsername, string lpszDomain, IntPtr lpszPassword,
            int dwLogonType, int dwLogonProvider, out SafeAccessTokenHandle phToken);

        private SafeAccessTokenHandle m_token;
        private WindowsIdentity m_identity;
        private WindowsImpersonationContext m_context;

        public Impersonator(string user, string domain, SecureString password)
        {
            // A null password passes a null pointer; otherwise the password is copied to an
            // unmanaged Unicode buffer for LogonUser.
            IntPtr pwd = password == null ? IntPtr.Zero : Marshal.SecureStringToGlobalAllocUnicode(password);
            try
            {
                // A null domain becomes ".", which LogonUser takes as the local account database.
                if (!LogonUser(user, domain ?? ".", pwd, LOGON32_LOGON_INTERACTIVE, LOGON32_PROVIDER_DEFAULT, out m_token))
                {
                    // GetLastWin32Error returns LogonUser's code because the import sets
                    // SetLastError.
                    throw new Win32Exception(Marshal.GetLastWin32Error(), "Could not log on as " + user);
                }
            }
            finally
            {
                // Zeroes and frees the password buffer whether logon succeeded or threw.
                if (pwd != IntPtr.Zero)
                {
                    Marshal.ZeroFreeGlobalAllocUnicode(pwd);
                }
            }

            m_identity = new WindowsIdentity(m_token.DangerousGetHandle());
            m_context = m_identity.Impersonate();
            // Holds the user argument exactly as passed.
            UserDataDir = user;
        }

        /// <summary>
        /// The name of the account's folder under UserData.
        /// </summary>
        public string UserDataDir { get; private set; }

        public void Dispose()
        {
            // Nulling each field after release makes a second Dispose call do nothing.
            if (m_context != null)
            {
                m_context.Undo();
                m_context = null;
            }
            if (m_identity != null)
            {
                m_identity.Dispose();
                m_identity = null;
            }
            if (m_token != null)
            {
                m_token.Dispose();
                m_token = null;
            }
        }
    }
}
