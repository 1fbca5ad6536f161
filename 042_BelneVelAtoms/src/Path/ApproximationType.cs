namespace BelneVel.Atoms.Path
{
	/// <summary>
	/// Describes the type of approximation.
	/// </summary>
	public enum ApproximationType
	{
		/// <summary>
		/// EXACT positioning.
		/// </summary>
		None,
		Off = None,

		/// <summary>
		/// Approximation w.r.t. the orientation of the axes.
		/// </summary>
		Ptp,

		/// <summary>
		/// Approximation with respect to the distance between the points being approximated.
		/// </summary>
		Distance,

		/// <summary>
		/// Approximation as a function of the speed of the point.
		/// </summary>
		Velocity,

		/// <summary>
		/// Approximation with respect to the orientation of the tool.
		/// </summary>
		Orientation,

		/// <summary>
		/// No approximation defined (spline approximation switched off).
		/// </summary>
		Nonexisting,

		/// <summary>
		/// Spline approximation.
		/// </summary>
		Spline,
	}
}
