/*
 * Read-only view of one interrupt: its integer priority, its declaration, a function stack, and
 * global, activated and enabled flags.
 */
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Interrupts
{
	public interface IInterrupt
	{
		int Priority { get; }

		IKrlInterruptDeclaration InterruptDeclaration { get; }

		IFunctionStack FunctionStack { get; }

		bool IsGlobal { get; }

		bool IsActivated { get; }

		bool IsEnabled { get; }
	}
}
