using BelneVel.KrlInterpreter.Tracing;
using LanviTix.ProgrammingCore.Debugging.Timers;
using System;

namespace LanviTix.ProgrammingCore.Debugging
{
    /// <summary>
    /// Recorded timing, motion and wait data keyed by statement identifier.
    /// </summary>
    public interface ITraceData
    {
        /// <summary>
        /// Occures when all traces are reset.
        /// </summary>
        event EventHandler TracesReset;

        /// <summary>
        /// Occures after a timer is stopped.
        /// </summary>
        event EventHandler<TimerStopEventArgs> TimerStopped;

        /// <summary>
        /// Occurs after a motion is changed.
        /// </summary>
        event EventHandler MotionChanged;

        /// <summary>
        /// Occurs when the wait statement changed.
        /// </summary>
        event EventHandler WaitChanged;

        /// <summary>
        /// Gets the current timer value for a given timer index. Timer indexes greater
        /// zero are to be considered as virtual timers.
        /// </summary>
        /// <param name="statementIdentifier">The unique identifier of the statement to be summarized.</param>
        /// <param name="timerIndex">The index of the timer. Zero is the default timer for the
        /// program instance. All other indices are handled as virtual timer values.</param>
        /// <returns>The total time that has passed over all previous start/stop pairs.
        /// </returns>
        TimerSummary GetTimerSummary(StatementIdentifier statementIdentifier, int timerIndex);

        /// <summary>
        /// Gets the current <see cref="MotionSummary"/> value for the given statement.
        /// </summary>
        /// <param name="statementIdentifier">The statement to retrieve the trace data for.</param>
        /// <returns>The recorded motion trace data for the given index.</returns>
        MotionSummary GetMotionSummary(StatementIdentifier statementIdentifier);

        /// <summary>
        /// Gets the current <see cref="WaitTimeSummary"/> value for the given WAIT statement.
        /// </summary>
        /// <param name="statementIdentifier">The statement to retrieve the trace data for.</param>
        /// <returns>The recorded wait trace data for the given index.</returns>
        WaitTimeSummary GetWaitTimeSummary(StatementIdentifier statementIdentifier);
    }
}
