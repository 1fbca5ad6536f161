using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.MotionExecution.Commands;

namespace BelneVel.KrlInterpreter.Motion
{
	/// <summary>
	/// Motion stop when.
	/// </summary>
	internal class MotionStopWhen : IMotionStopWhen
	{
		/// <summary>
		/// Initializes a new <see cref="MotionStopWhen" />.
		/// </summary>
		/// <param name="block">Block.</param>
		/// <param name="id">ID.</param>
		/// <param name="stopWhen">STOP WHEN statement.</param>
		public MotionStopWhen(MotionBlock block, int id, IKrlStopWhen stopWhen)
		{
			// The block is held as the concrete type, and the interface exposes it as IMotionBlock
			// through an explicit implementation.
			Block = block;
			// The ID is the value the owner handed out when the condition was registered.
			Id = id;
			// MotionCommand is not set here. It stays null until AssignCommand is called on the
			// registration.
			StopWhen = stopWhen;
		}

		/// <summary>
		/// Gets the <see cref="IMotionBlock" />.
		/// </summary>
		IMotionBlock IMotionStopWhen.Block => Block;

		/// <summary>
		/// Gets the motion ID.
		/// </summary>
		public int Id { get; }

		/// <summary>
		/// Gets the KRL STOP WHEN statement.
		/// </summary>
		public IKrlStopWhen StopWhen { get; }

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
		public override string ToString() => $"Id: {Id}, StopWhen: {(StopWhen as IKrlNode)?.ToKrl()}";
	}
}
