/*
 * World is 0 and therefore the default; Robroot is 1.
 */
namespace BelneVel.MadaConfiguration.KrcTypes
{
	public enum Reference
	{
		World,
		Robroot
	}
}
