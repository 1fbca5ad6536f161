namespace Landalia.TechnologyCore.ParameterAttributes
{
	/// <summary>
	/// Control types of value parameters.
	/// </summary>
	public enum ControlType
	{
		/// <summary>
		/// Automatic is zero, so an unset value falls back to automatic control choice.
		/// </summary>
		Automatic = 0,
		Image = 1,
		MarkDown = 2
	}
}
