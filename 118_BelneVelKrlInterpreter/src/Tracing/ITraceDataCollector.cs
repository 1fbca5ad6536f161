using System;
using System.Linq;

namespace BelneVel.KrlInterpreter.Tracing
{
    /// <summary>
    /// Used to collect traces from an <see cref="IInterpreter"/> while executing an KRL instruction.
    /// </summary>
    public interface ITraceDataCollector
    {
        /// <summary>
        /// Adds a trace entry to the list of traced instructions.
        /// </summary>
        /// <param name="entry">The entry to add.</param>
        void Add(TraceEntry entry);

        /// <summary>
        /// Updates a trace entry of the list of traced instructions.
        /// </summary>
        /// <param name="entry">The entry to update.</param>
        /// <param name="duration">The duration of the instruction's execution.</param>
        void Update(TraceEntry entry, InterpreterTimeSpan duration);

        /// <summary>
        /// Adds a motion trace to the UI.
        /// </summary>
        /// <param name="entry">The motion trace entry to add.</param>
        /// <param name="motionTrace">The motion trace.</param>
        void MotionAdd(TraceEntry entry, MotionTraceEntry motionTrace);

        /// <summary>
        /// Deletes the motion from the UI.
        /// </summary>
        /// <param name="entry">The entry to modify.</param>
        /// <param name="motionTrace">The motion trace.</param>
        void MotionDiscard(TraceEntry entry, MotionTraceEntry motionTrace);

        /// <summary>
        /// Moves the motion trace into the state <see cref="MotionState.Active"/>.
        /// </summary>
        /// <param name="entry">The entry to modify.</param>
        /// <param name="motionTraceEntry">The motion trace entry.</param>
        void MotionActivate(TraceEntry entry, MotionTraceEntry motionTraceEntry);

        /// <summary>
        /// Moves the motion trace into the state <see cref="MotionState.Executed"/>.
        /// </summary>
        /// <param name="entry">The entry to modify.</param>
        /// <param name="motionTraceEntry">The motion trace entry.</param>
        void MotionComplete(TraceEntry entry, MotionTraceEntry motionTraceEntry);

        /// <summary>
        /// Moves the trigger into the state <see cref="MotionState.Executed"/>.
        /// </summary>
        /// <param name="entry">The entry to modify.</param>
        /// <param name="motionTraceEntry">The motion trace entry.</param>
        /// <param name="triggerEntry">The trigger entry which should be executed.</param>
        void MotionTrigger(TraceEntry entry, MotionTraceEntry motionTraceEntry, MotionTriggerEntry triggerEntry);
        
        /// <summary>
        /// Sets that the current motion has been activated and the robot stands still.
        /// </summary>
        /// <param name="entry">The entry to modify.</param>
        /// <param name="waitType">The wait type.</param>
        void WaitActivate(TraceEntry entry, WaitType waitType);

        /// <summary>
        /// Sets that the current motion has been activated and the robot is again starting its motion.
        /// </summary>
        /// <param name="entry">The entry to modify.</param>
        void WaitDeactivate(TraceEntry entry);

        /// <summary>
        /// Updates the calculated wait sec time.
        /// </summary>
        /// <param name="entry">The entry to modify.</param>
        void CalculatedWaitSecTimeUpdate(TraceEntry entry, TimeSpan? value);

        /// <summary>
        /// Updates the timer.
        /// </summary>
        /// <param name="entry">The entry to modify.</param>
        /// <param name="timerTraceEntry">The timer trace entry.</param>
        void TimerUpdate(TraceEntry entry, TimerTraceEntry timerTraceEntry);
    }
}
