namespace Landalia.TechnologyCore.ParameterAttributes
{
	/// <summary>
	/// Governs whether a group can be toggled by the user or is fixed on or off.
	/// </summary>
	public enum DisplayModes
	{
		AlwaysEnabled,
		UserDriven,
		Disabled,

		/// <summary>The group is shown and enabled.</summary>
		Enabled,

		/// <summary>The group is not shown.</summary>
		Hidden,

		/// <summary>The group is shown as usual.</summary>
		Normal,

		/// <summary>The group's contents are shown without the group's own display.</summary>
		NoDisplay,

		/// <summary>The group is shown folded.</summary>
		Fold,

		/// <summary>The group's contents are always shown.</summary>
		AlwaysShowContents,

		/// <summary>The group is always expanded.</summary>
		AlwaysExpanded
	}
}
