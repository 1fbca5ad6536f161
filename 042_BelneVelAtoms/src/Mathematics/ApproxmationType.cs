namespace BelneVel.Atoms.Mathematics
{
	/// <summary>
	/// Enumerator for approximation types in different belongings.
	/// </summary>
	public enum ApproxmationType
	{
		/// <summary>
		/// Approximate based on decimal places. 
		/// </summary>
		DecimalPlaces,

		/// <summary>
		/// Approximate based on signigicant figures.
		/// </summary>
		SignificantFigures,
	}
}
