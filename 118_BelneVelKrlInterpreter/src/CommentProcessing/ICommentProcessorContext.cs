/*
 * Bundles what a comment handler can reach during one interpreter step: the interpreter, the call
 * and function stacks, the evaluator, the call resolver, memory access, the requester and the
 * current step.
 */
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.Processing;
using BelneVel.KrlInterpreter.Processing.Evaluators;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.CommentProcessing
{
	public interface ICommentProcessorContext
	{
		IKrlInterpreter Interpreter { get; }

		ICallStack CallStack { get; }

		IFunctionStack FunctionStack { get; }

		IEvaluator Evaluator { get; }

		ICallResolver CallResolver { get; }

		IMemoryAccess MemoryAccess { get; }

		IRequester InterpreterRequester { get; }

		IInterpreterStep Step { get; }

		/// <summary>
		/// Each registration overload takes a callback and returns an IMotionAction handle, whose
		/// state can be read and which can be discarded. The async forms hand the callback a
		/// MotionActionExecuteMode and a CancellationToken, either returning a Task or as a plain
		/// action.
		/// </summary>
		IMotionAction RegisterMotionAction(System.Action action);

		IMotionAction RegisterAsyncMotionAction(System.Func<MotionActionExecuteMode, 
			System.Threading.CancellationToken, System.Threading.Tasks.Task> action);

		IMotionAction RegisterAsyncMotionAction(System.Action<MotionActionExecuteMode, 
			System.Threading.CancellationToken> action);
	}
}
