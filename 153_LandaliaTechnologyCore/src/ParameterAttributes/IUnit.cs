namespace Landalia.TechnologyCore.ParameterAttributes
{
	/// <summary>
	/// Unit text shown next to the value.
	/// </summary>
	public interface IUnit : IParameterAttribute
	{
		/// <summary>
		/// Gets or sets the Unit
		/// </summary>
		/// <value>amount.</value>
		string Value { get; set; }
	}
}
