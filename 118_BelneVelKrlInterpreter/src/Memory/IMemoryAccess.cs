/*
 * Looks up memory values by MemoryResolveIdentifier through Get, Contains or the Try pattern, and
 * inherits type lookup by name.
 */
namespace BelneVel.KrlInterpreter.Memory
{
	public interface IMemoryAccess : IMemoryTypeAccess
	{
		IMemoryValue Get(MemoryResolveIdentifier resolveIdentifier);

		bool Contains(MemoryResolveIdentifier resolveIdentifier);

		bool TryGet(MemoryResolveIdentifier resolveIdentifier, out IMemoryValue memoryValue);
	}
}
