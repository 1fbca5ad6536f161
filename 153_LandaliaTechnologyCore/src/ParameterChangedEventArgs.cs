/*
 * Event data for a completed change that holds the old and new values and takes the container from
 * the parameter's own Container property.
 */
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore
{
	public class ParameterChangedEventArgs : ParameterEventArgs
	{
		public ParameterChangedEventArgs([NotNull]ICommandParameter parameter, [CanBeNull]object oldValue, [CanBeNull]object newValue)
			: base(parameter, parameter.Container)
		{
			OldValue = oldValue;
			NewValue = newValue;
		}

		public object NewValue { get; }

		public object OldValue { get; }
	}
}
