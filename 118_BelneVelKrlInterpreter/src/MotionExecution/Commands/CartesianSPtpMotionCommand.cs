namespace BelneVel.KrlInterpreter.MotionExecution.Commands
{
    /// <summary>
    /// Implements a cartesian SPTP motion command.
    /// </summary>
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.MotionCommandBase" />
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.ICartesianSPtpMotionCommand" />
    internal class CartesianSPtpMotionCommand : MotionCommandBase, ICartesianSPtpMotionCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CartesianSPtpMotionCommand"/> class.
        /// </summary>
        /// <param name="id">The identifier of the command.</param>
        /// <param name="jointsMotionData">The joints motion data that applies to the motion command.</param>
        /// <param name="cartesianTargetDescription">The cartesian end point to be reached.</param>
        public CartesianSPtpMotionCommand(int id, IMotionData jointsMotionData, ICartesianTargetDescription cartesianTargetDescription) : base(id)
        {
            // SPTP, like PTP, pairs a cartesian target with joints motion data.
            JointsMotionData = jointsMotionData;
            CartesianTargetDescription = cartesianTargetDescription;
        }

        /// <summary>
        /// Gets the joints motion data that applies to the motion command.
        /// </summary>
        /// <value>The joints motion data that applies to the motion command.</value>
        public IMotionData JointsMotionData { get; }

        /// <summary>
        /// The cartesian end point to be reached.
        /// </summary>
        /// <value>The cartesian end point to be reached.</value>
        public ICartesianTargetDescription CartesianTargetDescription { get; }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // This throws a NullReferenceException if the target description is null.
            return $"SPTP {Id}: {CartesianTargetDescription.Target} [{CartesianTargetDescription.TargetType}]";
        }
    }
}
