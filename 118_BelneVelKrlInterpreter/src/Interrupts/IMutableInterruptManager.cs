/*
 * Write side of the interrupt manager. Registering takes a declaration, a function stack, a
 * priority and an object array of call parameters. Every per-interrupt call after that addresses
 * an interrupt by its int priority. Activation and enabling are separate switches, each with a
 * per-priority form and an all-at-once form, beside Reset.
 */
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Interrupts
{
	public interface IMutableInterruptManager : IInterruptManager
	{
		void RegisterInterrupt(IKrlInterruptDeclaration interruptDeclaration, IFunctionStack functionStack, int priority, object[] callParameters);

		void RemoveInterrupt(int priority);

		void Reset();

		void ActivateAll();

		void DeactivateAll();

		void EnableAll();

		void DisableAll();

		void Activate(int priority);

		void Deactivate(int priority);

		void Enable(int priority);

		void Disable(int priority);
	}
}
