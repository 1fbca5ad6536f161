/*
 * Immutable pair of a required parameter and its value before a change; a null parameter throws
 * ArgumentNullException, while a null previous value is accepted.
 */
using System;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore
{
	public class ParameterChangedContext : IParameterChangedContext
	{
		public ParameterChangedContext([NotNull]ICommandParameter parameter, object previousValue)
		{
			Parameter = parameter ?? throw new ArgumentNullException(nameof(parameter));
			PreviousValue = previousValue;
		}

		public object PreviousValue { get; }

		public ICommandParameter Parameter { get; }
	}
}
