/*
 * Internal manager extension that also runs a comment against a mutable step, an interpreter
 * context and a cancellation token, returning nothing.
 */
using BelneVel.KrlInterpreter.Processing;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.CommentProcessing
{
	internal interface IMutableCommentProcessor : ICommentProcessorManager
	{
		void Process(string comment, IMutableInterpreterStep step, IInterpreterContext context, System.Threading.CancellationToken cancellationToken);
	}
}
