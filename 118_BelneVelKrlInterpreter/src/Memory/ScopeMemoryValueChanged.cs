/*
 * Delegate passing the scope and ScopeMemoryValueChangedEventArgs, the same args type as
 * IMemoryScope.MemoryValueChanged.
 */
namespace BelneVel.KrlInterpreter.Memory
{
	public delegate void ScopeMemoryValueChanged(IMemoryScope memoryScope, ScopeMemoryValueChangedEventArgs args);
}
