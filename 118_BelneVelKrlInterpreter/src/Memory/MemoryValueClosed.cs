/*
 * Delegate that passes only the IMemoryScope concerned.
 */
namespace BelneVel.KrlInterpreter.Memory
{
	public delegate void MemoryValueClosed(IMemoryScope memoryScope);
}
