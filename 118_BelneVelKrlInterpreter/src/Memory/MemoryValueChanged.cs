/*
 * Delegate for a memory value notice that passes only the IMemoryValue.
 */
namespace BelneVel.KrlInterpreter.Memory
{
	public delegate void MemoryValueChanged(IMemoryValue memoryValue);
}
