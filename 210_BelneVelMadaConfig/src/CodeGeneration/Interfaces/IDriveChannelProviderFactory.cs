/*
 * Creates a drive channel provider for a given device controller.
 */
using BelneVel.Atoms.Device;

namespace BelneVel.MadaConfig.CodeGeneration.Interfaces
{
    public interface IDriveChannelProviderFactory
    {
        IDriveChannelProvider GetDriveChannelProvider(IDeviceController controller);
    }
}
