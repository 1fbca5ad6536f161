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

        public static void SetRestoreHistory(IDeviceController deviceController, HistoryRestoreType historyRestoreType)
        {
            deviceController.SetProperty(RestoreHistoryProperty, historyRestoreType);
        }
    }
}
