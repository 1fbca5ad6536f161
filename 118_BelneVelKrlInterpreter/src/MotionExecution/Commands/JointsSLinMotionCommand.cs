namespace BelneVel.KrlInterpreter.MotionExecution.Commands
{
    /// <summary>
    /// Implements a joints SLIN motion command.
    /// </summary>
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.MotionCommandBase" />
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.IJointsSLinMotionCommand" />
    internal class JointsSLinMotionCommand : MotionCommandBase, IJointsSLinMotionCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JointsSLinMotionCommand"/> class.
        /// </summary>
        /// <param name="id">The identifier of the command.</param>
        /// <param name="cartesianMotionData">The cartesian motion data that applies to the motion command.</param>
        /// <param name="jointsTargetDescription">The joints end point to be reached.</param>
        public JointsSLinMotionCommand(int id, IMotionData cartesianMotionData, IJointsTargetDescription jointsTargetDescription) : base(id)
        {
            // A joints target with cartesian motion data, the same pairing as
            // JointsLinMotionCommand.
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
            // The label is the same as for the cartesian SLIN. A null target description throws
            // here.
            return $"SLIN {Id}: {JointsTargetDescription.Target} [{JointsTargetDescription.TargetType}]";
        }
    }
}
