using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.KrcOnline.OnlineSelection
{
    /// <summary>
    /// The Online Selection Wizzard class.
    /// </summary>
    public interface IOnlineSelection
    {
        /// <summary>
        /// gets all information for the selected robot.
        /// </summary>
        /// <returns> The controller information</returns>
        FullDeviceInfo GetSelectedDeviceInfo();

        /// <summary>
        /// gets all information for the selected robot.
        /// </summary>
        /// <param name="hintDeviceInfo">Preselection (leave empty if no hint is available).</param>
        /// <returns> The controller information</returns>
        FullDeviceInfo GetSelectedDeviceInfo(FullDeviceInfo hintDeviceInfo);
        
        /// <summary>
        /// gets all information for the selected robot.
        /// </summary>
        /// <param name="hintDeviceInfo">Preselection (leave empty if no hint is available).</param>
        /// <param name="expectedControllerType">PreSelect Controller type (leave empty if not neccessary).</param>
        /// <param name="expectedControllerVersion">PreSelect Controller version (leave empty if not neccessary).</param>
        /// <returns> The controller information</returns>
        FullDeviceInfo GetSelectedDeviceInfo(FullDeviceInfo hintDeviceInfo, string expectedControllerType, string expectedControllerVersion);

        /// <summary>
        /// gets all information for the selected robot.
        /// </summary>
        /// <param name="hintDeviceInfo">Preselection (leave empty if no hint is available).</param>
        /// <param name="localControllerName">The local controller name (leave empty if not neccessary).</param>
        /// <param name="expectedControllerType">PreSelect Controller type (leave empty if not neccessary).</param>
        /// <param name="expectedControllerVersion">PreSelect Controller version (leave empty if not neccessary).</param>
        /// <returns> The controller information</returns>
        FullDeviceInfo GetSelectedDeviceInfo(FullDeviceInfo hintDeviceInfo, string localControllerName, string expectedControllerType, string expectedControllerVersion);
    }
}
