/*
 * Extension that receives the global MemoryScope to initialize; IMemoryManager lists these in
 * ScopeInitializationExtensions.
 */
namespace BelneVel.KrlInterpreter.Memory
{
	public interface IMemoryScopeInitializer
	{
		void InitializeGlobalScope(MemoryScope globalScope);
	}
}
