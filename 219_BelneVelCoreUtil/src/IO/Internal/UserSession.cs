namespace BelneVel.CoreUtil.IO.Internal
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A user's logon session.
    /// </summary>
    public class UserSession
    {
        public UserSession(int sessionId, string userName)
        {
            this.SessionId = sessionId;
            this.UserName = userName;
        }

        public int SessionId { get; }

        public string UserName { get; }

        /// <summary>
        /// The primary token of the session's user (to start a process as that user); IntPtr.Zero
        /// when it cannot be had (not on Windows, or without the right to query it).
        /// </summary>
        public IntPtr GetSessionToken()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return IntPtr.Zero;
            }

            return WTSQueryUserToken((uint)this.SessionId, out var token) ? token : IntPtr.Zero;
        }

        [DllImport("wtsapi32.dll", SetLastError = true)]
        private static extern bool WTSQueryUserToken(uint sessionId, out IntPtr token);
    }
}
