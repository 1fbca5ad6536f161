using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Motion
{
	/// <summary>
	/// Motion target.
	/// </summary>
	internal class MotionTarget : IMotionTarget
	{
		/// <summary>
		/// Initializes a new <see cref="MotionTarget" />.
		/// </summary>
		/// <param name="stepNumber">Step number.</param>
		/// <param name="block">Block.</param>
		/// <param name="id">Unique step number.</param>
		/// <param name="statement">Statement.</param>
		/// <param name="functionType">Function type.</param>
		public MotionTarget(long stepNumber, MotionBlock block, int id, IKrlNode statement, FunctionType functionType)
		{
			// The step number is the interpreter's step count at registration time. It is separate
			// from the motion ID below.
			StepNumber = stepNumber;
			Block = block;
			// The ID comes from the owner's command counter. It is unique among all items drawn
			// from that counter, which include targets, triggers, stop conditions and
			// constant-velocity sections.
			Id = id;
			Statement = statement;
			FunctionType = functionType;
		}

		/// <summary>
		/// Gets the interpreter's step number.
		/// </summary>
		public long StepNumber { get; }

		/// <summary>
		/// Gets the <see cref="MotionBlock" />.
		/// </summary>
		IMotionBlock IMotionTarget.Block => Block;

		/// <summary>
		/// Gets the unique number of the motion target.
		/// </summary>
		public int Id { get; }

		/// <summary>
		/// Gets the motion target statement.
		/// </summary>
		public IKrlNode Statement { get; }

		/// <summary>
		/// Gets the motion target function type.
		/// </summary>
		public FunctionType FunctionType { get; }

		/// <summary>
		/// Gets or sets the motion command.
		/// </summary>
		public IMotionCommand MotionCommand { get; set; }

		/// <summary>
		/// Gets the <see cref="MotionBlock" />.
		/// </summary>
		public MotionBlock Block { get; }

		/// <summary>Returns a string that represents the current object.</summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString() => $"Id: {Id}, Statement: {Statement}";
	}
}
