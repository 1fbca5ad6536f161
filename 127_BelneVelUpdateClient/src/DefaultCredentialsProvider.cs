/*
 * Keeps a user name and a password in memory and raises Changed after either one is set to a
 * different value, so listeners can react to new credentials.
 */
using System;

namespace BelneVel.Update.Client
{
    /// <summary>
    /// Credentials kept in memory; starts without user name and password.
    /// </summary>
    public class DefaultCredentialsProvider : ICredentialsProvider
    {
        private string password;
        private string username;

        public event EventHandler Changed;

        public string Password
        {
            get { return password; }
            set
            {
                // Strings are compared ordinally, so setting the same password again raises no
                // Changed event; the user name setter follows the same rule.
                if (password == value) return;
                password = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        public string Username
        {
            get { return username; }
            set
            {
                if (username == value) return;
                username = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
