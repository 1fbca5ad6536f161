namespace BelneVel.KrlInterpreter.MotionExecution.Commands
{
    /// <summary>
    /// Implements a joints SPTP motion command.
    /// </summary>
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.MotionCommandBase" />
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.IJointsSPtpMotionCommand" />
    internal class JointsSPtpMotionCommand : MotionCommandBase, IJointsSPtpMotionCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JointsSPtpMotionCommand"/> class.
        /// </summary>
        /// <param name="id">The identifier of the command.</param>
        /// <param name="jointsMotionData">The joints motion data that applies to the motion command.</param>
        /// <param name="jointsTargetDescription">The joints end point to be reached.</param>
        public JointsSPtpMotionCommand(int id, IMotionData jointsMotionData, IJointsTargetDescription jointsTargetDescription) : base(id)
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
            // The label is the same as for the cartesian SPTP. The target type in brackets tells
            // them apart.
            return $"SPTP {Id}: {JointsTargetDescription.Target} [{JointsTargetDescription.TargetType}]";
        }
    }
}
