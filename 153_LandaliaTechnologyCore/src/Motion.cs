namespace Landalia.TechnologyCore
{
	/// <summary>
	/// Custom is the last value; code that maps by ordinal must keep this order.
	/// </summary>
	public enum Motion
	{
		Ptp,
		Lin,
		Circ,
		SPtp,
		SLin,
		SCirc,
		Spl,
		Custom,
		None = 100,
		Other,
		PtpRelative,
		PtpRelAct,
		PtpRelBase,
		PtpRelTool,
		PtpRelPallet,
		PtpRelFrame,
		LinRel,
		// 170's version: a relative CIRC (a value of its own). Other versions' names of the values above
		// (PTP, LIN, CIRC, Joints, Line, PtpRel ...) are written as these where they are used, so that
		// ToString() keeps these names (074 asks its forms by the upper-cased name).
		CircRel = LinRel + 1,
	}
}
