namespace Landalia.TechnologyCore
{
	/// <summary>
	/// Defines an interface for a validation error.
	/// </summary>
	public interface IParameterValidationError
    {
		/// <summary>
		/// Gets the name of the error key.
		/// </summary>
		/// <value>The name of the error key.</value>
		string ErrorKey { get; }

		/// <summary>
		/// Gets the error message.
		/// </summary>
		/// <value>The error message.</value>
		string ErrorMessage { get; }

	    /// <summary>
	    /// Gets the parameter name.
	    /// </summary>
	    /// <value>The parameter name.</value>
	    string ParameterName { get; }
    }
}
