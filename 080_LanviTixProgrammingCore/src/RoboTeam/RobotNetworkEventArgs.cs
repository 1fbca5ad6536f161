using System;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.RoboTeam
{
    /// <summary>
    /// Encapsulates event args for the <see cref="IRobotNetworkManager.RobotNetworkCreated"/> AND
    /// <see cref="IRobotNetworkManager.RobotNetworkDestructing"/> event.
    /// </summary>
    public class RobotNetworkEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RobotNetworkEventArgs"/> class.
        /// </summary>
        /// <param name="robotNetwork">
        /// The robot network.
        /// </param>
        public RobotNetworkEventArgs(IRobotNetwork robotNetwork)
        {
            // The network is stored as given without a null check.
            RobotNetwork = robotNetwork;
        }

        /// <summary>
        /// Gets the <see cref="IRobotNetwork"/>.
        /// </summary>
        public IRobotNetwork RobotNetwork { get; }

        /// <inheritdoc/>
        public override string ToString() => $"RobotNetwork: {RobotNetwork}";
    }
}
