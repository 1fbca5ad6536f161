namespace Landalia.TechnologyCore.ParameterAttributes
{
	/// <summary>
	/// When IsRequired is true, the parameter must hold a value.
	/// </summary>
	public interface IRequired : IParameterAttribute
	{
		/// <summary>
		/// Gets or sets a value indicating whether the parameter is required.
		/// </summary>
		/// <value><c>true</c> if the parameter is required; otherwise, <c>false</c>.</value>
		bool IsRequired { get; set; }
	}
}
