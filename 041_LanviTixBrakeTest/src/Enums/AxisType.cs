/*
 * Axis kinds read from node properties; Unknown when parsing fails.
 */
namespace LanviTix.BrakeTest.Enums
{
	public enum AxisType
	{
		Unknown = default,
		Linear,
		Rotatory,
		Endless
	}
}
