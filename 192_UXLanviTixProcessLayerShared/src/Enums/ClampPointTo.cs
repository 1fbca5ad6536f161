namespace UX.LanviTix.ProcessLayer.Shared.Enums
{
	/// <summary>
	/// Represents the different to areas a point could be clamped to.
	/// </summary>
	public enum ClampPointTo
	{
		/// <summary>The start of a concrete segment.</summary>
		Start,
		/// <summary>The end of a concrete segment.</summary>
		End
	}
}
