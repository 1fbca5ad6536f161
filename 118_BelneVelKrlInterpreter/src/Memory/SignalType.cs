/*
 * Signal direction: Input (0) or Output (1).
 */
namespace BelneVel.KrlInterpreter.Memory
{
	public enum SignalType
	{
		Input,
		Output
	}
}
