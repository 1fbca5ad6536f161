namespace BelneVel.KrlInterpreter.MotionExecution.Commands
{
    /// <summary>
    /// Implements a circular motion command.
    /// </summary>
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.MotionCommandBase" />
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.ICircMotionCommand" />
    internal class CircMotionCommand : MotionCommandBase, ICircMotionCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CircMotionCommand"/> class.
        /// </summary>
        /// <param name="id">The identifier of the command.</param>
        /// <param name="cartesianMotionData">The cartesian motion data that applies to the motion command.</param>
        /// <param name="cartesianTargetDescription">The cartesian end point to be reached.</param>
        /// <param name="helpTargetDescription">A help cartesian end point to be used to calculate a circular path.</param>
        /// <param name="angle">The desired rotation angle to be performed during the circular motion.</param>
        public CircMotionCommand(int id, IMotionData cartesianMotionData, ICartesianTargetDescription cartesianTargetDescription, ICartesianTargetDescription helpTargetDescription, double? angle) : base(id)
        {
            // None of the values is checked. The angle may be null, and both targets are
            // dereferenced by ToString.
            CartesianMotionData = cartesianMotionData;
            CartesianTargetDescription = cartesianTargetDescription;
            HelpTargetDescription = helpTargetDescription;
            Angle = angle;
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
        /// A help cartesian end point to be used to calculate a circular path.
        /// </summary>
        /// <value>A help cartesian end point to be used to calculate a circular path.</value>
        public ICartesianTargetDescription HelpTargetDescription { get; }

        /// <summary>
        /// The desired rotation angle to be performed during the circular motion.
        /// </summary>
        /// <value>The desired rotation angle to be performed during the circular motion.</value>
        public double? Angle { get; }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // A null angle prints as "Angle=" with nothing after it. A null end point or help
            // point throws a NullReferenceException.
            return $"CIRC {Id}: {CartesianTargetDescription.Target}, {HelpTargetDescription.Target}, Angle={Angle}";
        }
    }
}
