using System;

namespace LanviTix.ProgrammingCore.Debugging.VariableMonitoring
{
	/// <summary>
	///     Represents a general variable event action.
	/// </summary>
	public class VariableEventArgs : EventArgs
	{
		/// <summary>
		///     Initializes a new instance of the <see cref="VariableEventArgs" /> class.
		/// </summary>
		/// <param name="variable">The variable.</param>
		/// <exception cref="ArgumentNullException"><paramref name="variable" /> is null.</exception>
		public VariableEventArgs(IVariableReference variable)
		{
			// Null is rejected here so handlers can read the variable without checking it.
			Variable = variable ?? throw new ArgumentNullException(nameof(variable));
		}

		/// <summary>
		///     Gets the variable.
		/// </summary>
		public IVariableReference Variable { get; }

		/// <summary>
		/// Used for debugging and logging only; it relies on the variable's own text form.
		/// </summary>
		public override string ToString() => $"Variable: {Variable}";
	}
}
