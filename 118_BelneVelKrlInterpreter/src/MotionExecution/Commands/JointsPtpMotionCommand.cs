namespace BelneVel.KrlInterpreter.MotionExecution.Commands
{
    /// <summary>
    /// Implements a joints PTP motion command.
    /// </summary>
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.MotionCommandBase" />
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.IJointsPtpMotionCommand" />
    internal class JointsPtpMotionCommand : MotionCommandBase, IJointsPtpMotionCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JointsPtpMotionCommand"/> class.
        /// </summary>
        /// <param name="id">The identifier of the command.</param>
        /// <param name="jointsMotionData">The joints motion data that applies to the motion command.</param>
        /// <param name="jointsTargetDescription">The joints end point to be reached.</param>
        public JointsPtpMotionCommand(int id, IMotionData jointsMotionData, IJointsTargetDescription jointsTargetDescription) : base(id)
        {
            // The values are stored as given, with no null checks.
            JointsMotionData = jointsMotionData;
            JointsTargetDescription = jointsTargetDescription;
        }

        /// <summary>
        /// Gets the joints motion data that applies to the motion command.
        /// </summary>
        /// <value>The joints motion data that applies to the motion command.</value>
        public IMotionData JointsMotionData { get; }

        /// <summary>
        /// The joints end point to be reached.
        /// </summary>
        /// <value>The joints end point to be reached.</value>
        public IJointsTargetDescription JointsTargetDescription { get; }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // This uses the same "PTP" label as the cartesian variant. The target type in brackets
            // is the visible difference.
            return $"PTP {Id}: {JointsTargetDescription.Target} [{JointsTargetDescription.TargetType}]";
        }
    }
}
