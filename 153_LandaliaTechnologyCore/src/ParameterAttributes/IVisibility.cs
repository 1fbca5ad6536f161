namespace Landalia.TechnologyCore.ParameterAttributes
{
	/// <summary>
	/// When IsVisible is false, the parameter is hidden from the form.
	/// </summary>
	public interface IVisibility : IParameterAttribute
	{
		/// <summary>
		/// Gets or sets a value indicating whether the parameter is visible.
		/// </summary>
		/// <value><c>true</c> if the parameter is visible; otherwise, <c>false</c>.</value>
		bool IsVisible { get; set; }
	}
}
