using BelneVel.Atoms.Device;
using System.Collections.Generic;

namespace BelneVel.MadaConfig.CodeGeneration.Interfaces
{
    /// <summary>
    /// Acquires informations about drive channels
    /// </summary>
    public interface IDriveChannelProvider
    {
        /// <summary>
        /// Gets the controller.
        /// </summary>
        IDeviceController Controller { get; }

        /// <summary>
        /// Returns every drive channel known for the Controller.
        /// </summary>
        IList<IDriveChannel> GetAllDriveChannels();

        /// <summary>
        /// Looks up one channel by its DriveChannelId.
        /// </summary>
        IDriveChannel GetDriveChannel(int driveChannelId);
    }
}
