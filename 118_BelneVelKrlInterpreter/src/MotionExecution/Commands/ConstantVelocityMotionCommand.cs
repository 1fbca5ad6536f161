using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.MotionExecution.Commands
{
    /// <summary>
    /// Implements a constant velocity command.
    /// </summary>
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.MotionCommandBase" />
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.IConstantVelocityMotionCommand" />
    internal class ConstantVelocityMotionCommand : MotionCommandBase, IConstantVelocityMotionCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConstantVelocityMotionCommand"/> class.
        /// </summary>
        /// <param name="id">The identifier of the command.</param>
        /// <param name="constantVelocityType">The type of velocity.</param>
        /// <param name="path">The preprocessing path (in [m]).</param>
        /// <param name="onStart">
        /// If <c>true</c>, the trigger processor is started on arrival at the start point of the current motion. If
        /// <c>false</c>, the trigger processor is activated as usually.
        /// </param>
        public ConstantVelocityMotionCommand(int id, VelocityType constantVelocityType, double path, bool onStart) : base(id)
        {
            // The type decides the unit of Path: m/s for path velocity and seconds for time.
            ConstantVelocityType = constantVelocityType;
            Path = path;
            OnStart = onStart;
        }

        /// <summary>
        /// Gets the type of velocity (path or time).
        /// </summary>
        /// <value>
        /// The type of velocity.
        /// </value>
        public VelocityType ConstantVelocityType { get; }

        /// <summary>
        /// Gets the constant velocity (in [m/s] or [s]).
        /// </summary>
        /// <value>
        /// The constant velocity (in [m/s] or [s]).
        /// </value>
        public double Path { get; }

        /// <summary>
        /// Gets a value indicating whether to switch the constant velocity data while the motion block starts.
        /// </summary>
        /// <value>
        /// If <c>true</c>, the constant velocity data is switched on arrival at the start point of the current motion.
        /// If <c>false</c>, the constant velocity data is switched as usually.
        /// </value>
        public bool OnStart { get; }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Unlike the other commands, the identifier is not part of this string.
            return $"ConstantVelocityType: {ConstantVelocityType}, Path: {Path}, OnStart: {OnStart}";
        }
    }
}
