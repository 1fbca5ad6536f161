/*
 * Cancelable event data for a pending change with the current and proposed values; a listener
 * vetoes it by setting Cancel.
 */
using System.ComponentModel;

namespace Landalia.TechnologyCore
{
	public class ParameterChangingEventArgs : CancelEventArgs
	{
		public ParameterChangingEventArgs(object currentValue, object newValue)
		{
			CurrentValue = currentValue;
			NewValue = newValue;
		}

		public object CurrentValue { get; }

		public object NewValue { get; }
	}
}
