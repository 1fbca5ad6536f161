/*
 * Creates a named memory value from a variable declaration. Each further overload adds one
 * argument in turn: first an initial value, then a read-only flag.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory
{
	public interface IMemoryValueFactory
	{
		IMemoryValue CreateMemoryValue(string name, IVariableDeclaration variableDeclaration);

		IMemoryValue CreateMemoryValue(string name, IVariableDeclaration variableDeclaration, object value);

		IMemoryValue CreateMemoryValue(string name, IVariableDeclaration variableDeclaration, object value, bool isReadOnly);
	}
}
