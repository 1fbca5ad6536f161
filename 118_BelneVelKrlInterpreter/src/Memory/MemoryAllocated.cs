/*
 * Delegate for an allocation notice, carrying the scope and MemoryAllocatedEventArgs.
 */
namespace BelneVel.KrlInterpreter.Memory
{
	public delegate void MemoryAllocated(IMemoryScope memoryScope, MemoryAllocatedEventArgs args);
}
