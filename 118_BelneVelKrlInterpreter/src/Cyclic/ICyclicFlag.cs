/*
 * Exposes an integer index together with a KRL expression and a memory value.
 */
using BelneVel.KrlInterpreter.Memory;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Cyclic
{
	public interface ICyclicFlag
	{
		int Index { get; }

		IKrlExpression Expression { get; }

		IMemoryValue MemoryValue { get; }
	}
}
