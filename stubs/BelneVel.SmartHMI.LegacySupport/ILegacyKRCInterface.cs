// Stand-in for the controller HMI's legacy interface service (a part of the controller's own HMI, which runs on the robot controller only): only the members this code calls.
namespace BelneVel.SmartHMI.LegacySupport
{
    using BelneVel.KRCModel;
    using BelneVel.KRCModel.Robot;

    /// <summary>
    /// The controller HMI's access to the controller model and the robot, given by the HMI's service provider.
    /// </summary>
    public interface ILegacyKRCInterface
    {
        /// <summary>
        /// Gets the controller model (messages, files).
        /// </summary>
        IKRCModel KRCModel { get; }

        /// <summary>
        /// Gets the robot (its KRL variables).
        /// </summary>
        IRobot Robot { get; }
    }
}
