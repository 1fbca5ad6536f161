/*
 * Try-pattern source of a default value for a variable, given its scope, declaration and
 * identifier.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory
{
	public interface IDefaultValueProvider
	{
		bool TryGetDefaultValue(IMemoryScope scope, 
			IVariableDeclaration variableDeclaration, IKrlIdentifier identifier, out object value);
	}
}
