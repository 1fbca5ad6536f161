/*
 * Internal hook that pushes one KRL node, using an IStackModificationContext for the shared stack
 * state.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter
{
	internal interface IStackModifier
	{
		void PushStatement(IKrlNode statement, IStackModificationContext context);
	}
}
