using BelneVel.Atoms.Device;

namespace BelneVel.MadaConfig.CodeGeneration.Interfaces
{
    /// <summary>
    /// Provides instances of <see cref="ICabCtrlParametersProvider"/> depending on the given controller.
    /// </summary>
    public interface ICabCtrlParamProviderFactory
    {
        /// <summary>
        /// Gets a CabCtrl parameters provider using the given controller.
        /// </summary>
        ICabCtrlParametersProvider GetProvider(IDeviceController controller);

        /// <summary>
        /// Gets a CabCtrl parameters provider using the given controller.
        /// </summary>
        /// <param name="controller">DeviceController which defines the driver.
        /// Important to have the right syntax.</param>
        /// <param name="attachImporter">Attach importer and build the general part.
        /// Only used right after creation of <see cref="ICabCtrlParametersProvider"/> instance.</param>
        /// <returns>CabCtrl parameters provider using the given controller.</returns>
        ICabCtrlParametersProvider GetProvider(IDeviceController controller, bool attachImporter);
    }
}
