/*
 * Carries the password and the flag for restoring user credentials that a session load uses.
 */
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.UpdateManager.SessionManagement
{
    [ExcludeFromCodeCoverage] //no logic
    public class LoadingOptions
    {
        public string Password { get; set; }

        public bool RestoreUserCredentials { get; set; }
    }
}
