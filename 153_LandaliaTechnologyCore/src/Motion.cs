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
		PTP = Ptp,
		LIN = Lin,
		CIRC = Circ,
		// Names the approach/depart statements (013) use: joint move, joint move of a circular path, linear move.
		Joints = Ptp,
		JointsC = Ptp,
		Line = Lin,
		// Names of 170's version: a relative PTP, and a relative CIRC (a value of its own).
		PtpRel = PtpRelative,
		CircRel = LinRel + 1,
	}
}
