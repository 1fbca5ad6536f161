namespace BelneVel.KrlInterpreter.MotionExecution.Commands
{
    /// <summary>
    /// Implements a joints LIN motion command.
    /// </summary>
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.MotionCommandBase" />
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.IJointsLinMotionCommand" />
    internal class JointsLinMotionCommand : MotionCommandBase, IJointsLinMotionCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JointsLinMotionCommand"/> class.
        /// </summary>
        /// <param name="id">The identifier of the command.</param>
        /// <param name="cartesianMotionData">The cartesian motion data that applies to the motion command.</param>
        /// <param name="jointsTargetDescription">The joints end point to be reached.</param>
        public JointsLinMotionCommand(int id, IMotionData cartesianMotionData, IJointsTargetDescription jointsTargetDescription) : base(id)
        {
            // A LIN with a joints target still carries cartesian motion data, which GetMotionData
            // returns.
            CartesianMotionData = cartesianMotionData;
            JointsTargetDescription = jointsTargetDescription;
        }

        /// <summary>
        /// Gets the cartesian motion data that applies to the motion command.
        /// </summary>
        /// <value>The cartesian motion data that applies to the motion command.</value>
        public IMotionData CartesianMotionData { get; }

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
            // The label is the same as for the cartesian LIN. A null target description throws
            // here.
            return $"LIN {Id}: {JointsTargetDescription.Target} [{JointsTargetDescription.TargetType}]";
        }
    }
}
