/*
 * Three resolve kinds: Undefined (0), NoArray (1) and Array (2).
 */
namespace BelneVel.KrlInterpreter.Memory
{
	public enum MemoryResolveType
	{
		Undefined,
		NoArray,
		Array
	}
}
