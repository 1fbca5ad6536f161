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
	}
}
