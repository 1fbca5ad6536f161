namespace Landalia.TechnologyCore.ParameterAttributes
{
	/// <summary>
	/// Sets how a parameter group is shown, using DisplayModes.
	/// </summary>
	public interface IGroupDisplayBehaviour : IParameterAttribute
	{
		/// <summary>
		/// Gets or sets the display mode of the group.
		/// </summary>
		/// <value>The display mode.</value>
		DisplayModes DisplayMode { get; set; }
	}
}
