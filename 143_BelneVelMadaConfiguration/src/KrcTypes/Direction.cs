/*
 * Positive is 0, so default(Direction) is Positive.
 */
namespace BelneVel.MadaConfiguration.KrcTypes
{
	public enum Direction
	{
		Positive,
		Negative
	}
}
