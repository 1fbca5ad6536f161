/*
 * Keeps a true/false installation flag as a named value under a fixed key in the local machine
 * registry hive, read and written through two static methods.
 */
namespace BelneVel.DeploymentPackage.Installer
{
    using JetBrains.Annotations;
    using Microsoft.Win32;

    /// <summary>
    /// Provides methods to access KRC initial installation state.
    /// </summary>
    [PublicAPI]
    public static class KrcInitialInstallationState
    {
        internal static string KrcInitialInstallationStateValue
        {
            get { return "KrcInitialInstallationState"; }
        }

        internal static string ProjectActivationInformationKey
        {
            get { return "SOFTWARE\\BelneVel GmbH\\ProjectActivationInformation"; }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public static bool GetValue()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(ProjectActivationInformationKey))
            {
                // A missing key, a missing value or text that bool.TryParse rejects all read as
                // false, so false is also the result before any SetValue.
                var value = key?.GetValue(KrcInitialInstallationStateValue);

                if (value == null)
                {
                    return false;
                }

                bool result;
                if (bool.TryParse(value.ToString(), out result))
                {
                    return result;
                }

                return false;
            }
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="state">if set to <c>true</c> [state].</param>
        public static void SetValue(bool state)
        {
            // CreateSubKey opens the key or creates it if absent; when no key is returned the call
            // does nothing.
            using (var key = Registry.LocalMachine.CreateSubKey(ProjectActivationInformationKey))
            {
                if (key == null)
                {
                    return;
                }

                // The bool is stored in its string form, which GetValue parses back.
                key.SetValue(KrcInitialInstallationStateValue, state);
            }
        }
    }
}
