namespace UX.LanviTix.ProcessLayer.Shared.Enums
{
	/// <summary>
	/// The concrete position based on which the alignment should take place.
	/// </summary>
	public enum PathAlignment
	{
		/// <summary>The start based alignment.</summary>
		Startbased,
		/// <summary>The averagebased alignment.</summary>
		Averagebased,
		/// <summary>The endbased alignment.</summary>
		Endbased,
		/// <summary>The names 021's version gives the three alignments.</summary>
		StartBased = Startbased,
		AverageBased = Averagebased,
		EndBased = Endbased,
	}
}
