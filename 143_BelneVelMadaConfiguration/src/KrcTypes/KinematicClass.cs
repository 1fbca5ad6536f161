/*
 * STANDARD is 0, so an unset KinematicClass reads as STANDARD, not NONE.
 */
namespace BelneVel.MadaConfiguration.KrcTypes
{
	public enum KinematicClass
	{
		STANDARD,
		SPECIAL,
		TEST,
		NONE,
		DELTA_KIN
	}
}
