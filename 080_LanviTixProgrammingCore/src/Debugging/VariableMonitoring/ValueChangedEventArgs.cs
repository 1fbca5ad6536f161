using System;

namespace LanviTix.ProgrammingCore.Debugging.VariableMonitoring
{
	/// <summary>
	///     Represents a value changed event action.
	/// </summary>
	public class ValueChangedEventArgs : EventArgs
	{
		/// <summary>
		///     Initializes a new instance of the <see cref="ValueChangedEventArgs" /> class.
		/// </summary>
		/// <param name="currentValue">The current value.</param>
		/// <param name="oldValue">The old value.</param>
		public ValueChangedEventArgs(object currentValue, object oldValue)
		{
			// Both values are stored as given; either may be null, for example when a variable is
			// cleared or had no value before.
			CurrentValue = currentValue;
			OldValue = oldValue;
		}

		/// <summary>
		///     Gets the current value.
		/// </summary>
		public object CurrentValue { get; private set; }

		/// <summary>
		///     Gets the old value.
		/// </summary>
		public object OldValue { get; private set; }
	}
}
