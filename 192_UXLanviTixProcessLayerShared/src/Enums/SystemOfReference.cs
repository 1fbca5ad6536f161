namespace UX.LanviTix.ProcessLayer.Shared.Enums
{
	/// <summary>
	/// Enum to specify the system of reference.
	/// </summary>
	public enum SystemOfReference
	{
		/// <summary>Tool coordination system.</summary>
		Tool,
		/// <summary>Base coordination system.</summary>
		Base,
		/// <summary>World coordination system.</summary>
		World,
		/// <summary>Frame of the previous point of the pattern.</summary>
		PreviousFrame,
		/// <summary>Translation along the world axes, orientation of the previous point kept.</summary>
		BaseAndAlignment
	}
}
