using BelneVel.Update.ClientUtils.RolloutManagement;

namespace BelneVel.UpdateManager.RolloutManagement
{
    /// <summary>
    /// Defines extensions for the <see cref="TargetConnectionInfo"/> class.
    /// </summary>
    public static class TargetConnectionInfoUtil
    {
        /// <summary>
        /// Gets the display name for the <paramref name="connectionInfo"/>.
        /// </summary>
        /// <param name="connectionInfo">The connection info to get the name of.</param>
        /// <returns>The name of the <paramref name="connectionInfo"/>.</returns>
        public static string GetDisplayName(this TargetConnectionInfo connectionInfo)
        {
            // Null info and blank or whitespace-only names both give an empty string, so display
            // bindings never receive null.
            if (connectionInfo == null || string.IsNullOrWhiteSpace(connectionInfo.ServerName))
            {
                return string.Empty;
            }

            return connectionInfo.ServerName;
        }

        /// <summary>
        /// Gets the display address for the <paramref name="connectionInfo"/>.
        /// </summary>
        /// <param name="connectionInfo">The connection info to get the address of.</param>
        /// <returns>The address of the <paramref name="connectionInfo"/>.</returns>
        public static string GetDisplayAddress(this TargetConnectionInfo connectionInfo)
        {
            // Same rule as GetDisplayName: null info or a blank address shows as empty.
            if (connectionInfo == null || string.IsNullOrWhiteSpace(connectionInfo.Address))
            {
                return string.Empty;
            }

            return connectionInfo.Address;
        }
    }
}
