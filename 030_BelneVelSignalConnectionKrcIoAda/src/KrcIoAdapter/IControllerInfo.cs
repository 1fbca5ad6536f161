using BelneVel.SignalConnection.Common.Configuration;

namespace BelneVel.SignalConnection.KrcIoAdapter.KrcIoAdapter
{
    /// <summary>
    /// This interace provides information about the active controller. 
    /// This is a helper to get the controller independent of GC
    /// </summary>
    public interface IControllerInfo
    {
        /// <summary>
        /// The firmware version of the controller
        /// </summary>
        string FirmwareVersion { get; }

        /// <summary>
        /// The product class of the controller
        /// </summary>
        ProductClass ProductClass { get; }
    }
}
