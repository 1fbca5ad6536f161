namespace BelneVel.KrlInterpreter.MotionExecution.Commands
{
    /// <summary>
    /// Implements a cartesian SLIN motion command.
    /// </summary>
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.MotionCommandBase" />
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.ICartesianSLinMotionCommand" />
    internal class CartesianSLinMotionCommand : MotionCommandBase, ICartesianSLinMotionCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CartesianSLinMotionCommand"/> class.
        /// </summary>
        /// <param name="id">The identifier of the command.</param>
        /// <param name="cartesianMotionData">The cartesian motion data that applies to the motion command.</param>
        /// <param name="cartesianTargetDescription">The cartesian end point to be reached.</param>
        public CartesianSLinMotionCommand(int id, IMotionData cartesianMotionData, ICartesianTargetDescription cartesianTargetDescription) : base(id)
        {
            // The values are stored as given. The target description must be non-null for ToString
            // to work.
            CartesianMotionData = cartesianMotionData;
            CartesianTargetDescription = cartesianTargetDescription;
        }

        /// <summary>
        /// Gets the cartesian motion data that applies to the motion command.
        /// </summary>
        /// <value>The cartesian motion data that applies to the motion command.</value>
        public IMotionData CartesianMotionData { get; }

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
            return $"SLIN {Id}: {CartesianTargetDescription.Target} [{CartesianTargetDescription.TargetType}]";
        }
    }
}
