/*
 * Wraps a new CommandParameter, named by the caller and typed as T, built with a fresh
 * ParameterBuilder; the chained calls return this same instance, and Done returns the parameter.
 */
namespace Landalia.TechnologyCore
{
	internal class FluentGenericCommandParameter<T> : FluentCommandParameter
	{
		public FluentGenericCommandParameter(string parameterName)
			: base(new CommandParameter(parameterName, typeof(T)), ParameterBuilder.CreateNew())
		{
		}

		public new FluentGenericCommandParameter<T> WithVisibility(bool value)
		{
			base.WithVisibility(value);
			return this;
		}

		public new FluentGenericCommandParameter<T> WithValue(T value)
		{
			base.WithValue(value);
			return this;
		}
		public ICommandParameter Done()
		{
			return Parameter;
		}
	}
}
