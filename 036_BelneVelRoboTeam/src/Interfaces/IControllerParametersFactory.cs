namespace BelneVel.RoboTeam.Interfaces
{
    using BelneVel.Atoms.Device;

    /// <summary>
    /// Creates the access to a controller's configured network parameters.
    /// </summary>
    public interface IControllerParametersFactory
    {
        INetworkControllerParameters GetNetworkControllerParams(IDeviceController controller);
    }
}
