namespace Landalia.TechnologyCore.ParameterAttributes
{
	/// <summary>
	/// When IsReadonly is true, the parameter value is shown but not editable.
	/// </summary>
	public interface IReadonly : IParameterAttribute
	{
		/// <summary>
		/// Gets or sets a value indicating whether the parameter is readonly.
		/// </summary>
		/// <value><c>true</c> if the parameter is readonly; otherwise, <c>false</c>.</value>
		bool IsReadonly { get; set; }
	}
}
