namespace Landalia.TechnologyCore.ParameterAttributes
{
	/// <summary>
	/// Declares a position parameter. The name associated with the position is provided by the given name parameter
	/// </summary>
	public interface IPositionParameter : IParameterAttribute
	{
		/// <summary>
		/// Gets or sets the position name parameter.
		/// </summary>
		/// <value>The position name parameter.</value>
		ICommandParameter PositionNameParameter { get; set; }
	}
}
