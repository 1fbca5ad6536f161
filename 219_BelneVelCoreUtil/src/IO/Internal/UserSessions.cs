namespace BelneVel.CoreUtil.IO.Internal
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// The logon sessions of users on this machine.
    /// </summary>
    public static class UserSessions
    {
        /// <summary>
        /// The session the current process runs in.
        /// </summary>
        public static UserSession GetUserSessionForCurrentProcess()
        {
            return new UserSession(Process.GetCurrentProcess().SessionId, Environment.UserName);
        }

        /// <summary>
        /// The session of the given user; null when that user has no session this process can reach.
        /// </summary>
        public static UserSession GetUserSession(string userName)
        {
            var current = GetUserSessionForCurrentProcess();
            return string.Equals(current.UserName, userName, StringComparison.OrdinalIgnoreCase) ? current : null;
        }
    }
}
