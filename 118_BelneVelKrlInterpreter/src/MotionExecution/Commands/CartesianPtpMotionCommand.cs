namespace BelneVel.KrlInterpreter.MotionExecution.Commands
{
    /// <summary>
    /// Implements a cartesian PTP motion command.
    /// </summary>
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.MotionCommandBase" />
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.ICartesianPtpMotionCommand" />
    internal class CartesianPtpMotionCommand : MotionCommandBase, ICartesianPtpMotionCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CartesianPtpMotionCommand"/> class.
        /// </summary>
        /// <param name="id">The identifier of the command.</param>
        /// <param name="jointsMotionData">The joints motion data that applies to the motion command.</param>
        /// <param name="cartesianTargetDescription">The cartesian end point to be reached.</param>
        public CartesianPtpMotionCommand(int id, IMotionData jointsMotionData, ICartesianTargetDescription cartesianTargetDescription) : base(id)
        {
            // Both values are stored without null checks. ToString dereferences the target
            // description.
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
            // A null target description causes a NullReferenceException here.
            return $"PTP {Id}: {CartesianTargetDescription.Target} [{CartesianTargetDescription.TargetType}]";
        }
    }
}
