/*
 * Seven scope kinds, None (0) through SubFunction (6), as reported by IMemoryScope.Type.
 */
namespace BelneVel.KrlInterpreter.Memory
{
	public enum ScopeType
	{
		None,
		Operate,
		System,
		Global,
		Module,
		ModuleFunction,
		SubFunction
	}
}
