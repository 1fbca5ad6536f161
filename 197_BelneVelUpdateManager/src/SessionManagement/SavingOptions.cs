/*
 * Holds save settings, namely whether user credentials are included and a password; Default
 * returns one shared, mutable instance.
 */
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.UpdateManager.SessionManagement
{
    [ExcludeFromCodeCoverage] //no logic
    public class SavingOptions
    {
        public static SavingOptions Default { get; } = new SavingOptions();

        public bool IncludeUserCredentials { get; set; }

        public string Password { get; set; }
    }
}
