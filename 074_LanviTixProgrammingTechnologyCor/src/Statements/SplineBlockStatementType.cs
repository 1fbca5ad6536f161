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
		ExpertPtpSpline,
		// 021's version: the block written with the SPLINE keyword.
		SplineKeyword = Spline
	}
}
