/*
 * Is what a system function receives when it is invoked: the call node, read-only views of
 * interpreter services, and ways to register motion actions or set the current wait.
 */
namespace BelneVel.KrlInterpreter.Processing
{
    using BelneVel.KrlInterpreter.Memory;
    using BelneVel.KrlInterpreter.Cyclic;
    using BelneVel.KrlInterpreter.MotionExecution;
    using BelneVel.KrlInterpreter.Motion;
    using BelneVel.KrlInterpreter.Processing.Evaluators;
    using BelneVel.KrlInterpreter.Stacks;
    using System.Threading;
    using System;
    using System.Threading.Tasks;
    using Krl2.Contracts;

    public interface IInvocationContext
    {
        IKrlCall Call { get; }
        CancellationToken CancellationToken { get; }
        IMutableCyclicTaskManager CyclicTaskManager { get; }
        IEvaluator Evaluator { get; }
        IKrlInterpreter Interpreter { get; }
        /// <summary>
        /// Lets a function tell whether it was invoked from a trigger.
        /// </summary>
        bool IsTriggerCall { get; }
        IMemoryAccess MemoryAccess { get; }
        IInterpreterStep CurrentStep { get; }
        IMotionExecution MotionExecution { get; }
        IMotionQueue MotionQueue { get; }
        IRequester Requester { get; }
        /// <summary>
        /// Mirrors IMutableMotionQueue's registration methods without the statement argument, so
        /// the context must provide the statement node itself.
        /// </summary>
        IMotionAction RegisterMotionAction(Action action);
        IMotionAction RegisterAsyncMotionAction(Func<MotionActionExecuteMode, CancellationToken, Task> action);
        IMotionAction RegisterAsyncMotionAction(Action<MotionActionExecuteMode, CancellationToken> action);
        void SetCurrentWait(Wait wait);
    }
}
