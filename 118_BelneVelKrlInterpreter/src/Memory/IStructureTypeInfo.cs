/*
 * Names a structure type and gives its declaration and a memory scope.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory
{
	public interface IStructureTypeInfo
	{
		IMemoryScope MemoryScope { get; }

		IKrlStrucDeclaration TypeDeclaration { get; }

		string TypeName { get; }
	}
}
