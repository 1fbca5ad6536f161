/*
 * Movement kinds. Hop is an alias of HOP, so both names parse to 9.
 */
namespace BelneVel.Common.Technology.MovementBasics
{
	public enum Movements
	{
		LIN,
		PTP,
		CIRC,
		SPL,
		SPTP,
		SLIN,
		SCIRC,
		SplineBlock,
		SplineBlockPtp,
		HOP,
		Hop = HOP,
	}
}
