using TelveVo.Create3D;

namespace LanviTix.Programming.Online.Connection
{
    /// <summary>
    /// Creates connectors keyed on the host name; callers must handle a null result for unsupported
    /// flavors.
    /// </summary>
    public interface IConnectorFactory
    {
        /// <summary>Factory method for creating a controller connector for the flavor corresponding to the given hostname.</summary>
        /// <param name="hostName">Host name or IP address of target controller</param>
        /// <param name="simComponent">The simulation component with the robot controller</param>
        /// <returns>Either a VrcConnector or a ServiceHostConnector, null for an unsupported flavor.</returns>
        IControllerConnector CreateConnector(string hostName, ISimComponent simComponent);
    }
}
