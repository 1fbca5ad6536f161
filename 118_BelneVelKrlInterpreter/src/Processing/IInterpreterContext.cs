/*
 * Groups the internal services one interpreter run needs, exposing the mutable variants of the
 * call stack, function stack, motion queue, cyclic tasks, comment processor and interrupt manager.
 */
namespace BelneVel.KrlInterpreter.Processing
{
    using BelneVel.KrlInterpreter.Cyclic;
    using BelneVel.KrlInterpreter.Interrupts;
    using BelneVel.KrlInterpreter.MotionExecution;
    using BelneVel.KrlInterpreter.Motion;
    using BelneVel.KrlInterpreter.Processing.Evaluators;
    using BelneVel.KrlInterpreter.Stacks;
    using System.Threading;
    using BelneVel.KrlInterpreter.CommentProcessing;
    using BelneVel.KrlInterpreter.Memory;

    /// <summary>
    /// Internal and exposes the mutable service interfaces, unlike the public IInvocationContext,
    /// which exposes read-only views.
    /// </summary>
    interface IInterpreterContext
    {
        CancellationToken CancellationToken { get; }
        IMutableKrlInterpreter Interpreter { get; }
        IMutableCallStack CallStack { get; }
        IMutableFunctionStack FunctionStack { get; }
        IMotionExecution MotionExecution { get; }
        IMutableMotionQueue MotionQueue { get; }
        IMutableCyclicTaskManager CyclicTaskManager { get; }
        IMutableCommentProcessor CommentProcessor { get; }
        IEvaluator Evaluator { get; }
        ICallResolver CallResolver { get; }
        IMemoryAccess MemoryAccess { get; }
        IRequester InterpreterRequester { get; }
        IMutableInterruptManager InterruptManager { get; }
        ISystemCallManager SystemCallManager { get; }
    }
}
