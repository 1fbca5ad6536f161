namespace LanviTix.Programming.TechnologyCore.Statements
{
	/// <summary>
	/// Kinds of spline block statement.
	/// </summary>
	public enum SplineBlockStatementType
	{
		Spline,
		PtpSpline,
		ExpertSpline,
		ExpertPtpSpline
	}
}
