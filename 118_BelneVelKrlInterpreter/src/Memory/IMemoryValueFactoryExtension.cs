/*
 * Extension point that creates a memory value in a given scope from a name, a declaration and a
 * value.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory
{
	public interface IMemoryValueFactoryExtension
	{
		IMemoryValue CreateMemoryValue(IMemoryScope memoryScope, string name, IVariableDeclaration variableDeclaration, object value);
	}
}
