/*
 * Exposes the IMemoryValue an object refers to; the indexed, member and signal memory values
 * implement it.
 */
namespace BelneVel.KrlInterpreter.Memory
{
	public interface IMemoryValuePointer
	{
		IMemoryValue MemoryValue { get; }
	}
}
