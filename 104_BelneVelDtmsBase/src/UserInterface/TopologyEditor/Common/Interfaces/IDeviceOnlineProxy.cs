using BelneVel.Dtms.Base.Network;
using System.Threading.Tasks;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// UpdateAlarmsAsync takes the data that ReadDeviceOnlineDataAsync returns, so read first, then
    /// update alarms.
    /// </summary>
    public interface IDeviceOnlineProxy
    {
        /// <summary>
        /// Gets the online device meta data.
        /// </summary>
        /// <value>
        /// The online device information.
        /// </value>
        IOnlineDeviceInformation OnlineDeviceInfo { get; }

        /// <summary>
        /// Reads the device online data.
        /// </summary>
        Task<IDeviceResponseData> ReadDeviceOnlineDataAsync();

        /// <summary>
        /// Updates the alarms (for uniqueness).
        /// </summary>
        /// <param name="responseData">The response data.</param>
        Task UpdateAlarmsAsync(IDeviceResponseData responseData);
    }
}
