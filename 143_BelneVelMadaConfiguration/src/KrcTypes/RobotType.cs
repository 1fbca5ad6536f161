/*
 * None is 0 and the default; the robot kinds follow as 1 through 9.
 */
namespace BelneVel.MadaConfiguration.KrcTypes
{
	public enum RobotType
	{
		None,
		SixAxes,
		FiveAxisPA,
		FourAxisPA,
		Scara,
		Delta,
		KrArcA,
		KrArcA2,
		PAL,
		PAL3
	}
}
