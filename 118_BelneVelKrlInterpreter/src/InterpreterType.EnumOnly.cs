/*
 * The robot interpreter and eight submit interpreters, Submit1 to Submit8, with default values 0
 * through 8.
 */
namespace BelneVel.KrlInterpreter
{
	public enum InterpreterType
	{
		Robot,
		Submit1,
		Submit2,
		Submit3,
		Submit4,
		Submit5,
		Submit6,
		Submit7,
		Submit8
	}
}
