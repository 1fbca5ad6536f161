/*
 * Exposes the IStructure an object refers to as OriginalStructure.
 */
namespace BelneVel.KrlInterpreter.Memory
{
	public interface IStructurePointer
	{
		IStructure OriginalStructure { get; }
	}
}
