/*
 * Delegate taking the memory manager and MemoryScopeEventArgs for scope notices.
 */
namespace BelneVel.KrlInterpreter.Memory
{
	public delegate void MemoryScopeChanged(IMemoryManager memoryManager, MemoryScopeEventArgs args);
}
