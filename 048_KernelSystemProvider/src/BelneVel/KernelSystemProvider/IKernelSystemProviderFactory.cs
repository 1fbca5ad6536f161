using BelneVel.Atoms.Device;

namespace BelneVel.KernelSystemProvider
{
    /// <summary>
    /// Builds an IKernelSystemProvider instance.
    /// </summary>
    public interface IKernelSystemProviderFactory
    {
        /// <summary>
        /// Each call may yield a separate provider bound to that controller's firmware.
        /// </summary>
        IKernelSystemProvider GetProvider(IDeviceController controller);
    }
}
