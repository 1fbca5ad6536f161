namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    public interface INetworkInformation
    {
        /// <summary>
        /// Gets or sets the ip address.
        /// </summary>
        string IpAddress { get; set; }

        /// <summary>
        /// Gets the device specifie URL.
        /// </summary>
        /// <returns>The url for getting specific device information</returns>
        string GetDeviceSpecifieUrl();
    }
}
