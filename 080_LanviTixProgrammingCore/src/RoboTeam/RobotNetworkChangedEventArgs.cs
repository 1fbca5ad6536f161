using System;
using System.Text;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.RoboTeam
{
    /// <summary>
    /// Encapsulates event args for the <see cref="IRobotNetworkManager.RobotNetworkChanged"/> event.
    /// </summary>
    public class RobotNetworkChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RobotNetworkChangedEventArgs"/> class.
        /// </summary>
        /// <param name="changeType">
        /// The type of change.
        /// </param>
        /// <param name="robotNetwork">
        /// The robot network.
        /// </param>
        /// <param name="roboTeam">
        /// The RoboTeam.
        /// </param>
        /// <param name="member">
        /// The member component.
        /// </param>
        public RobotNetworkChangedEventArgs(RobotNetworkChangeType changeType, IRobotNetwork robotNetwork, IRoboTeam roboTeam, ISimComponent member)
        {
            // No argument is checked; RoboTeam and Member may be null, and ToString skips them in
            // that case.
            ChangeType = changeType;
            RoboTeam = roboTeam;
            Member = member;
            RobotNetwork = robotNetwork;
        }

        /// <summary>
        /// Gets the type of change
        /// </summary>
        public RobotNetworkChangeType ChangeType { get; }

        /// <summary>
        /// Gets the <see cref="IRobotNetwork"/>.
        /// </summary>
        public IRobotNetwork RobotNetwork { get; }

        /// <summary>
        /// Gets the <see cref="IRoboTeam"/>.
        /// </summary>
        public IRoboTeam RoboTeam { get; }

        /// <summary>
        /// Gets the member robot.
        /// </summary>
        public ISimComponent Member { get; }

        /// <inheritdoc/>
        public override string ToString()
        {
            // RobotNetwork is not included in the text; only the change type and any non-null team
            // or member are shown.
            var text = new StringBuilder($"ChangeType: {ChangeType}");

            if (RoboTeam != null)
            {
                text.Append($", RoboTeam: {RoboTeam.Name}");
            }

            if (Member != null)
            {
                text.Append($", Member: {Member.Name}");
            }

            return text.ToString();
        }
    }
}
