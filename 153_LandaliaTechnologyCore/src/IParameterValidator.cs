namespace Landalia.TechnologyCore
{
	/// <summary>
	/// Defines an interface for a parameter validator.
	/// </summary>
	public interface IParameterValidator
	{
		/// <summary>
		/// Validates a value with a validation context.
		/// </summary>
		/// <returns>The error key; otherwise, empty.</returns>
		/// <param name="value">The parameter value.</param>
		/// <param name="context">The validation context.</param>
		string Validate(object value, IParameterValidationContext context);

		/// <summary>
		/// Validates a value with a validation context and throws an exception.
		/// </summary>
		/// <param name="value">The parameter value.</param>
		/// <param name="context">The validation context.</param>
		/// <exception cref="System.Exception">The exception that indicates the validation result.</exception>
		void ValidateWithException(object value, IParameterValidationContext context);
	}
}
