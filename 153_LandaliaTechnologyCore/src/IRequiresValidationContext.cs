namespace Landalia.TechnologyCore
{
	/// <summary>
	/// Defines an interface for objects which requires a validation context.
	/// </summary>
	public interface IRequiresValidationContext
	{
		/// <summary>
		/// Sets or gets the validation context.
		/// </summary>
		/// <value>The validation context.</value>
		IParameterValidationContext ValidationContext { get; set; }
	}
}
