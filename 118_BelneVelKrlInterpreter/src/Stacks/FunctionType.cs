namespace BelneVel.KrlInterpreter.Stacks
{
	/// <summary>
	/// Represents the possible types of a function stack.
	/// </summary>
	public enum FunctionType
	{
		/// <summary>
		/// The function stack represents the <c>INI</c> or the <c>MAIN</c> function.
		/// </summary>
		Main,

		/// <summary>
		/// The function stack represents a normal function.
		/// </summary>
		Call,

		/// <summary>
		/// The function stack represents a trigger.
		/// </summary>
		Trigger,

		/// <summary>
		/// The function stack represents an interrupt.
		/// </summary>
		Interrupt,

		/// <summary>
		/// A trap: the function stack of a trigger, the same as <see cref="Trigger"/>.
		/// </summary>
		Trap = Trigger,
		Function = 4
	}
}
