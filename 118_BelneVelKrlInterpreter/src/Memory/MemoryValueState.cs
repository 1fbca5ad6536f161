/*
 * Three states, 0 to 2, with aliases: Unvalued is 0, Exists is 1, and Released and Destroyed are
 * both Disposed (2).
 */
namespace BelneVel.KrlInterpreter.Memory
{
	public enum MemoryValueState
	{
		Uninitialized,
		Initialized,
		Disposed,

		Unvalued = Uninitialized,
		Exists = Initialized,
		Released = Disposed,
		Destroyed = Disposed
	}
}
