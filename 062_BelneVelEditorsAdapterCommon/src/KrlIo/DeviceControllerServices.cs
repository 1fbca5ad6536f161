namespace BelneVel.EditorsAdapter.Common.KrlIo
{
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.ExtensionMethods;

    /// <summary>
    /// The services of the project a device controller belongs to.
    /// </summary>
    internal static class DeviceControllerServices
    {
        /// <summary>The project's service of the given type, null when it has none.</summary>
        public static T GetService<T>(this IDeviceController deviceController) where T : class
        {
            return DomainObjectExtensions.GetService<T>(deviceController);
        }
    }
}
