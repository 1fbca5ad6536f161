/*
 * Internal hook that registers a mutable interpreter with the memory side.
 */
namespace BelneVel.KrlInterpreter.Memory
{
	internal interface IMemoryInterpreterAccess
	{
		void RegisterInterpreter(IMutableKrlInterpreter krlInterpreter);
	}
}
