using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.MotionExecution.Commands;

namespace BelneVel.KrlInterpreter.Motion
{
	/// <summary>
	/// Motion trigger.
	/// </summary>
	internal class MotionTrigger : IMotionTrigger
	{
		/// <summary>
		/// Initializes a new <see cref="MotionTrigger" /> for assignment triggers.
		/// </summary>
		/// <param name="block">Block.</param>
		/// <param name="id">ID.</param>
		/// <param name="trigger">Trigger.</param>
		/// <param name="memoryValue">Memory value.</param>
		/// <param name="value">Value.</param>
		public MotionTrigger(MotionBlock block, int id, IKrlNode trigger, IMemoryValue memoryValue, object value)
		{
			// This is an assignment trigger. Priority, Call and ResolvedCallArguments keep their
			// defaults of 0 and null.
			Block = block;
			Id = id;
			Trigger = trigger;
			MemoryValue = memoryValue;
			Value = value;
		}

		/// <summary>
		/// Initializes a new <see cref="MotionTrigger" /> for call triggers.
		/// </summary>
		/// <param name="block">Block.</param>
		/// <param name="id">ID.</param>
		/// <param name="trigger">Trigger.</param>
		/// <param name="priority">Priority.</param>
		/// <param name="call">Call.</param>
		/// <param name="resolvedCallArguments">Resolved call arguments.</param>
		public MotionTrigger(MotionBlock block, int id, IKrlNode trigger, int priority, IKrlCall call,
			object[] resolvedCallArguments)
		{
			// This is a call trigger. MemoryValue and Value stay null, and either constructor may
			// be used for a trigger.
			Block = block;
			Id = id;
			Trigger = trigger;
			Priority = priority;
			Call = call;
			// The array is stored as given, so a caller that changes it later also changes what
			// this trigger holds.
			ResolvedCallArguments = resolvedCallArguments;
		}

		/// <summary>
		/// Gets the <see cref="MotionBlock" />.
		/// </summary>
		IMotionBlock IMotionTrigger.Block => Block;

		/// <summary>
		/// Gets the motion ID.
		/// </summary>
		public int Id { get; }

		/// <summary>
		/// Gets the KRL statement.
		/// </summary>
		public IKrlNode Trigger { get; }

		/// <summary>
		/// Gets or sets the motion command.
		/// </summary>
		public IMotionCommand MotionCommand { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="IMotionTarget" />.
		/// </summary>
		public IMotionTarget MotionTarget { get; set; }

		/// <summary>
		/// Gets the <see cref="MotionBlock" />.
		/// </summary>
		public MotionBlock Block { get; }

		/// <summary>
		/// Gets the call for call trigger.
		/// </summary>
		public IKrlCall Call { get; }

		/// <summary>
		/// Gets the priority for call trigger.
		/// </summary>
		public int Priority { get; }

		/// <summary>
		/// Gets the resolved call arguments for call trigger.
		/// </summary>
		public object[] ResolvedCallArguments { get; }

		/// <summary>
		/// Gets the memory value to test for assignment trigger.
		/// </summary>
		public IMemoryValue MemoryValue { get; }

		/// <summary>
		/// Gets the new assignment value to test for assignment trigger.
		/// </summary>
		public object Value { get; }

		/// <summary>Returns a string that represents the current object.</summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString() => $"Id: {Id}, Trigger: {Trigger?.ToKrl()}";
	}
}
