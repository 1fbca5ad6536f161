namespace BelneVel.Dtms.Common.Interfaces.Common
{
    /// <summary>
    /// Marks a DTM that carries data of the robot controller it is configured for.
    /// </summary>
    public interface IControllerData
    {
        /// <summary>
        /// The controller type last set through <see cref="SetControllerData"/>.
        /// </summary>
        string ControllerType { get; }

        bool SetControllerData(string controllerType, string firmwareVersion, string remoteIp);
    }
}
