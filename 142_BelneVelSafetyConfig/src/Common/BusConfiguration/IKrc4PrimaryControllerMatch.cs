namespace BelneVel.SafetyConfig.Common.BusConfiguration
{
    using BelneVel.Atoms.Device;

    /// <summary>
    /// Checks whether the primary safety interface matches a controller.
    /// </summary>
    public interface IKrc4PrimaryControllerMatch
    {
        ICommunicationInterface CommunicationInterface { get; }

        /// <summary>
        /// Besides the result, fsoeNode is assigned on every normal return, as an out parameter
        /// must be.
        /// </summary>
        bool Krc4PrimaryMatchesController(IDeviceController controller, out IFieldBusNode fsoeNode);
    }
}
