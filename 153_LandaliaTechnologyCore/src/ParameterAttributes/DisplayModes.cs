namespace Landalia.TechnologyCore.ParameterAttributes
{
	/// <summary>
	/// Governs whether a group can be toggled by the user or is fixed on or off.
	/// </summary>
	public enum DisplayModes
	{
		AlwaysEnabled,
		UserDriven,
		Disabled
	}
}
