/*
 * Timer actions: Start (0), Stop (1) and Set (2).
 */
namespace BelneVel.KrlInterpreter
{
	public enum TimerAction
	{
		Start,
		Stop,
		Set
	}
}
