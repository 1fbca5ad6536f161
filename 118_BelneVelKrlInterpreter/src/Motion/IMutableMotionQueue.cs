/*
 * Defines the writable side of the motion queue: IMutableMotionQueue extends IMotionQueue so
 * statements can open motion registrations and attach synchronous or asynchronous actions, each
 * tied to its KRL node. The enums give the execution phase an action runs in, its lifecycle state,
 * the kind of block being registered, and whether default or interrupt motion is active.
 */
namespace BelneVel.KrlInterpreter.Motion
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using BelneVel.Krl2.Contracts;
    using BelneVel.KrlInterpreter.MotionExecution;

    public interface IMutableMotionQueue : IMotionQueue
    {
        /// <summary>
        /// Read-write, so a synchronization set here can be picked up by the next motion that is
        /// registered.
        /// </summary>
        IMotionSync NextMotionSync { get; set; }

        IMotionRegistration BeginMotionRegistration(
            IKrlNode statement,
            MotionBlockType type);
        IMotionAction RegisterMotionAction(
            IKrlNode statement,
            Action action);
        IMotionAction RegisterAsyncMotionAction(
            IKrlNode statement,
            CancellationToken cancellationToken,
            Func<MotionActionExecuteMode, CancellationToken, Task> action);
        /// <summary>
        /// Unlike the plain Action overload, this synchronous delegate still receives the execution
        /// mode and a cancellation token.
        /// </summary>
        IMotionAction RegisterAsyncMotionAction(
            IKrlNode statement,
            CancellationToken cancellationToken,
            Action<MotionActionExecuteMode, CancellationToken> action);

        void Reset();
        void ResumeDefaultMotion();
        void StartInterrupt();
        void SetInterruptBrakeStart();
        void SetInterruptBrakeCompleted();
    }
    public enum MotionActionExecuteMode
    {
        AdvanceRun,

        MainRun,

        /// <summary>
        /// Execute has the same numeric value as MainRun, so the two compare equal and ToString may
        /// print either name.
        /// </summary>
        Execute = MainRun,
    }
    public enum MotionActionState
    {
        Planned,

        Active,

        Executed,

        Discarded,

        /// <summary>
        /// Queued has the same value as Planned, so a queued action and a planned one cannot be
        /// told apart at runtime.
        /// </summary>
        Queued = Planned,
    }
    public enum MotionBlockType
    {
        Motion,

        Trigger,

        StopWhenCondition,
    }
    public enum MotionMode
    {
        DefaultMotion,

        InterruptMotion,
    }
}
