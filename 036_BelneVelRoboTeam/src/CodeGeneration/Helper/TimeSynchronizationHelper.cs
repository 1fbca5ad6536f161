using BelneVel.Atoms.Device;

namespace BelneVel.RoboTeam.CodeGeneration.Helper
{
    /// <summary>
    /// Firmware checks for the time synchronisation settings.
    /// </summary>
    public static class TimeSynchronizationHelper
    {
        private static readonly System.Version AdvancedTimeSyncVersion = new System.Version(8, 3, 7);

        /// <summary>
        /// Time master and VLAN tagging settings exist from firmware 8.3.7 on (where the controller settings
        /// show them); a missing or unreadable firmware version has none.
        /// </summary>
        public static bool AreAdvancedTimeSyncFeaturesSupported(this IDeviceController controller)
        {
            System.Version version;
            return controller != null && System.Version.TryParse(controller.FirmwareVersion, out version) && version >= AdvancedTimeSyncVersion;
        }
    }
}
