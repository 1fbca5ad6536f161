namespace Landalia.TechnologyCore.ParameterAttributes
{
	/// <summary>
	/// Display options of a parameter control; a null MaxHeight leaves the height unlimited by this
	/// attribute.
	/// </summary>
	public interface IDisplayOptions : IParameterAttribute
	{
		/// <summary>
		/// Gets or sets a value indicating whether [show display name].
		/// </summary>
		/// <value><c>true</c> if [show display name]; otherwise, <c>false</c>.</value>
		bool ShowDisplayName { get; set; }

		/// <summary>
		/// Gets or sets the type of the control.
		/// </summary>
		/// <value>The type of the control.</value>
		ControlType ControlType { get; set; }

		/// <summary>
		/// Gets or sets the height of the maximum.
		/// </summary>
		/// <value>The height of the maximum.</value>
		int? MaxHeight { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance has a border.
		/// </summary>
		/// <value><c>true</c> if this instance has a border; otherwise, <c>false</c>.</value>
		bool ShowBorder { get; set; }
	}
}
