namespace BelneVel.AtomsServices
{
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.AtomsServices.OptionHandling.Enums;

    /// <summary>
    /// Settings kept as properties of a device controller.
    /// </summary>
    public static class DeviceControllerPropertiesRoot
    {
        /// <summary>
        /// The property holding how the histories of manipulated files are restored; removed again by
        /// the reset of the project history restore.
        /// </summary>
        private const string RestoreHistoryProperty = "RestoreHistory";

        /// <summary>
        /// The property set when the project was restored from a backup manager backup; absent otherwise.
        /// </summary>
        private const string BackupManagerRestoreHistoryProperty = "BackupManagerRestoreHistory";

        public static HistoryRestoreType GetRestoreHistory(IDeviceController deviceController)
        {
            return deviceController.ContainsProperty(RestoreHistoryProperty)
                ? deviceController.GetPropertyValue<HistoryRestoreType>(RestoreHistoryProperty)
                : HistoryRestoreType.Default;
        }

        public static bool? GetBackupManagerRestoreHistory(this IDeviceController deviceController)
        {
            return deviceController.ContainsProperty(BackupManagerRestoreHistoryProperty)
                ? deviceController.GetPropertyValue<bool>(BackupManagerRestoreHistoryProperty)
                : null;
        }

        public static void SetBackupManagerRestoreHistory(IDeviceController deviceController, bool? restoreHistory)
        {
            if (restoreHistory.HasValue)
            {
                deviceController.SetProperty(BackupManagerRestoreHistoryProperty, restoreHistory.Value);
            }
            else
            {
                deviceController.DeleteProperty(BackupManagerRestoreHistoryProperty);
            }
        }

        public static void SetRestoreHistory(IDeviceController deviceController, HistoryRestoreType historyRestoreType)
        {
            deviceController.SetProperty(RestoreHistoryProperty, historyRestoreType);
        }
    }
}
