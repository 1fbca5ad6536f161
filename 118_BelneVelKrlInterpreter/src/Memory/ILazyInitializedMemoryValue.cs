/*
 * Internal contract for a value that reports IsInitialized and can be initialized on demand
 * through EnsureInitialized.
 */
namespace BelneVel.KrlInterpreter.Memory
{
	internal interface ILazyInitializedMemoryValue
	{
		void EnsureInitialized();

		bool IsInitialized { get; }
	}
}
