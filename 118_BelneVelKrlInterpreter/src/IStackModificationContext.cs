/*
 * Internal context used while pushing statements onto a stack. It holds the concrete
 * FunctionStack, a map from KRL nodes to their original interpreter steps, the statement to select
 * and a statement interpreter factory. Its method pushes a sequence of nodes.
 */
using System.Collections.Generic;

using BelneVel.KrlInterpreter.Processing;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter
{
	internal interface IStackModificationContext
	{
		FunctionStack FunctionStack { get; }

		IDictionary<IKrlNode, IInterpreterStep> OriginalSteps { get; }

		IKrlNode StatementToSelect { get; }

		IStatementInterpreterFactory InterpreterFactory { get; }

		void PushUntilSelectedStatement(IEnumerable<IKrlNode> statement);
	}
}
