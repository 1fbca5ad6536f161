/*
 * Collects trace events from a krl interpreter and turns them into a running calculated time plus
 * per-statement summaries for timers, motions and waits. The interpreter drives the
 * ITraceDataCollector methods. Completed motions and finished waits add to CalculatedTime. The
 * timer helper reads that time, and timer stops add trigger offsets from a bounded list of recent
 * triggers. Timer and wait results are recorded for the reporting statement and every ancestor
 * trace entry. Motion results go to the statement and its relevant parents. Readers query
 * summaries by StatementIdentifier and are told of changes through events. Reset clears all of
 * this state and raises TracesReset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.ProgrammingCore.Debugging.Timers;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.KrlInterpreter.Tracing;
using CalculatedTimeSpan = LanviTix.ProgrammingCore.Debugging.Timers.CalculatedTimeSpan;

namespace LanviTix.ProgrammingCore.Debugging
{
    internal class TraceData : ITraceData, ITraceDataCollector
    {
        /// <summary>
        /// Current simulation time, sampled once when a wait starts and again when it ends.
        /// </summary>
        private readonly Func<TimeSpan> simulationTimeProvider;
        private readonly TraceCollection traces;
        private readonly CalculatedTimeTimers calculatedTimeTimers;
        /// <summary>
        /// Maps statement, then timer index, to a summary, so one statement can hold results for
        /// several timers.
        /// </summary>
        private readonly Dictionary<StatementIdentifier, Dictionary<int, TimerSummary>> recordedTimerStops;
        private readonly Dictionary<StatementIdentifier, MotionSummary> recordedMotionSummaries;
        private readonly Dictionary<StatementIdentifier, WaitTimeSummary> recordedWaitTimeSummaries;
        /// <summary>
        /// Newest trigger first, capped at 200 entries.
        /// </summary>
        private readonly LinkedList<MotionTriggerPair> occurredTriggers;
        private TimeSpan simulationTimeOnWaitStart;
        private bool disposed;

        public TraceData(Func<TimeSpan> simulationTimeProvider)
        {
            this.simulationTimeProvider = simulationTimeProvider;

            traces = new TraceCollection(30_000);
            CalculatedTime = CalculatedTimeSpan.Zero;
            recordedTimerStops = new Dictionary<StatementIdentifier, Dictionary<int, TimerSummary>>();
            recordedWaitTimeSummaries = new Dictionary<StatementIdentifier, WaitTimeSummary>();
            recordedMotionSummaries = new Dictionary<StatementIdentifier, MotionSummary>();
            // A lambda is passed so the timers read CalculatedTime as it is at each call, not as
            // it was at construction.
            calculatedTimeTimers = new CalculatedTimeTimers(() => CalculatedTime);
            occurredTriggers = new LinkedList<MotionTriggerPair>();
        }

        /// <inheritdoc />
        public CalculatedTimeSpan CalculatedTime { get; private set; }

        /// <inheritdoc />
        public event EventHandler<TimerStopEventArgs> TimerStopped;

        /// <inheritdoc />
        public event EventHandler MotionChanged;

        /// <inheritdoc />
        public event EventHandler TracesReset;

        /// <inheritdoc />
        public event EventHandler WaitChanged;

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc />
        public TimerSummary GetTimerSummary(StatementIdentifier statementIdentifier, int timerIndex)
        {
            // Undefined identifiers are never looked up; every miss returns TimerSummary.Empty,
            // and a hit returns operand.Clone() rather than the stored instance.
            if (statementIdentifier == StatementIdentifier.Undefined) return TimerSummary.Empty;
            if (!recordedTimerStops.TryGetValue(statementIdentifier, out var sumOperands)) return TimerSummary.Empty;
            if (sumOperands.TryGetValue(timerIndex, out var operand)) return operand.Clone();
            return TimerSummary.Empty;
        }

        /// <inheritdoc />
        public MotionSummary GetMotionSummary(StatementIdentifier statementIdentifier)
        {
            // Unlike the timer and wait lookups, a miss returns null and a hit returns the stored
            // summary itself.
            if (statementIdentifier == StatementIdentifier.Undefined) return null;
            if (!recordedMotionSummaries.TryGetValue(statementIdentifier, out var summary)) return null;

            return summary;
        }

        /// <inheritdoc />
        public WaitTimeSummary GetWaitTimeSummary(StatementIdentifier statementIdentifier)
        {
            if (statementIdentifier == StatementIdentifier.Undefined) return WaitTimeSummary.Empty;
            if (!recordedWaitTimeSummaries.TryGetValue(statementIdentifier, out var summary)) return WaitTimeSummary.Empty;

            return summary;
        }

        /// <inheritdoc />
        void ITraceDataCollector.Add(TraceEntry entry)
        {
            traces.Add(entry);
        }

        /// <inheritdoc />
        void ITraceDataCollector.Update(TraceEntry entry, InterpreterTimeSpan duration) { }

        /// <inheritdoc />
        void ITraceDataCollector.CalculatedWaitSecTimeUpdate(TraceEntry entry, TimeSpan? value) { }
        
        /// <inheritdoc />
        void ITraceDataCollector.MotionAdd(TraceEntry entry, MotionTraceEntry motionTrace) { }

        /// <inheritdoc />
        void ITraceDataCollector.MotionTrigger(TraceEntry entry, MotionTraceEntry motionTraceEntry, MotionTriggerEntry triggerEntry)
        {
            // Adding at the front and dropping from the back keeps the 200 most recent triggers,
            // and GetTriggerTime sees the newest one first.
            occurredTriggers.AddFirst(new MotionTriggerPair(motionTraceEntry, triggerEntry));

            if (occurredTriggers.Count > 200)
            {
                occurredTriggers.RemoveLast();
            }
        }

        /// <inheritdoc />
        void ITraceDataCollector.MotionDiscard(TraceEntry entry, MotionTraceEntry motionTrace) { }

        /// <inheritdoc />
        void ITraceDataCollector.MotionActivate(TraceEntry entry, MotionTraceEntry motionTraceEntry)
        {
            UpdateMotionSummary(entry, motionTraceEntry);
            MotionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <inheritdoc />
        void ITraceDataCollector.MotionComplete(TraceEntry entry, MotionTraceEntry motionTraceEntry)
        {
            // Only completion adds motion time, with a missing duration counting as zero;
            // activation updates the summary without touching CalculatedTime.
            var time = CalculatedTime;
            CalculatedTime = time.AddMotionTime(motionTraceEntry.Duration ?? TimeSpan.Zero);
            UpdateMotionSummary(entry, motionTraceEntry);
            MotionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <inheritdoc />
        void ITraceDataCollector.WaitActivate(TraceEntry entry, WaitType waitType)
        {
            // Only the start time is stored; WaitDeactivate measures the elapsed simulation time
            // against it.
            simulationTimeOnWaitStart = simulationTimeProvider();
        }

        /// <inheritdoc />
        void ITraceDataCollector.WaitDeactivate(TraceEntry entry)
        {
            // A wait with a calculated seconds value adds that fixed duration and pairs it with
            // the interpreter's TimeSpanWait, without using the simulation clock.
            if (entry.CalculatedWaitSecTime != null)
            {
                var duration = entry.CalculatedWaitSecTime.GetValueOrDefault();

                CalculatedTime = CalculatedTime.AddWaitSecTime(duration);
                RecordWaitTime(entry, new TimePair(CalculatedTimeSpan.Zero.AddWaitSecTime(duration), entry.GetTotalTime().Interpretation.TimeSpanWait));
               
                return;
            }

            var time = simulationTimeProvider();
            var deltaTime = time - simulationTimeOnWaitStart;
            // If the clock reads earlier than the stored start, the wait is dropped entirely: no
            // time is added and nothing is recorded.
            if (deltaTime < TimeSpan.Zero) return;
            
            var interpretationTimeSpan = entry.GetTotalTime().Interpretation;
            
            // Only the signal-wait share of the measured time is kept, then it is rounded; see
            // AdjustSignalWaitTime.
            var adjustedTime = AdjustSignalWaitTime(deltaTime, interpretationTimeSpan);

            CalculatedTime = CalculatedTime.AddWaitForTime(adjustedTime);

            RecordWaitTime(entry, new TimePair(CalculatedTimeSpan.Zero.AddWaitForTime(adjustedTime), interpretationTimeSpan.SignalWait));
        }

        /// <inheritdoc />
        void ITraceDataCollector.TimerUpdate(TraceEntry entry, TimerTraceEntry timerTraceEntry)
        {
            // Start, Stop and Set act on the timer given by the index; any other action throws.
            switch (timerTraceEntry.Action)
            {
                case TimerAction.Start:
                    calculatedTimeTimers.Start(timerTraceEntry.Index);
                    break;

                case TimerAction.Stop:
                    calculatedTimeTimers.Stop(timerTraceEntry.Index);

                    var calcTime = calculatedTimeTimers.Get(timerTraceEntry.Index);
                    // For a statement with a trigger id, the time of the newest matching trigger
                    // is added to the timer's calculated value.
                    if (entry.TriggerId != null)
                    {
                        calcTime = calcTime.AddTriggerTime(GetTriggerTime(entry.TriggerId.Value));
                    }
                    var interpTime = timerTraceEntry.Value;

                    // The calculated timer value is paired with the interpreter's own timer value
                    // for the same stop.
                    RecordTimerStop(timerTraceEntry.Index, entry, new TimePair(calcTime, interpTime));
                    break;

                case TimerAction.Set:
                    calculatedTimeTimers.Set(timerTraceEntry.Index, timerTraceEntry.Value);
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <inheritdoc />
        public void Reset()
        {
            // Every accumulated value is cleared before TracesReset is raised, so handlers see
            // empty summaries and zero time.
            traces.Clear();

            CalculatedTime = CalculatedTimeSpan.Zero;
            calculatedTimeTimers.Reset();
            recordedTimerStops.Clear();
            recordedWaitTimeSummaries.Clear();
            recordedMotionSummaries.Clear();
            occurredTriggers.Clear();

            TracesReset?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Dispose clears only the trace collection; summaries and timers are left as they are.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                traces.Clear();
            }

            disposed = true;
        }

        /// <summary>
        /// Climbs the Parent chain starting above the fold and returns true if any ancestor equals
        /// parent; the fold itself is never compared.
        /// </summary>
        private static bool IsStatementInStatement(IKrlFold possibleChild, IKrlNode parent)
        {
            var possibleParent = possibleChild.Parent;
            while (possibleParent != null)
            {
                if (Equals(parent, possibleParent)) return true;

                possibleParent = possibleParent.Parent;
            }

            return false;
        }

        /// <summary>
        /// Gets all relevant parents.
        /// </summary>
        /// <remarks>
        /// Parent function e.g. statements in folds.
        /// </remarks>
        private static IEnumerable<TraceEntry> GetAllRelevantParents(TraceEntry entry)
        {
            // For a function entry, only the unbroken run of function ancestors is yielded,
            // stopping at the first non-function parent; any other entry yields all of its
            // ancestors.
            if (entry.FunctionType == FunctionType.Function)
            {
                var parent = entry.GetParent();

                while (parent != null && parent.FunctionType == FunctionType.Function)
                {
                    yield return parent;
                    parent = parent.GetParent();
                }

                yield break;
            }

            {
                var parent = entry.GetParent();
                while (parent != null)
                {
                    yield return parent;
                    parent = parent.GetParent();
                }
            }
        }

        /// <summary>
        /// Example: 2000 ms simulated with 50 percent signal wait scales to 1000 ms; that is not
        /// under 1000, so the factor is 252; 1000 / 252 = 3.97 rounds to 4, giving 1008 ms.
        /// </summary>
        private TimeSpan AdjustSignalWaitTime(TimeSpan simulatedTime, InterpreterTimeSpan interpreterTime)
        {
            // Scale by the percentage of signal wait
            var adjustedTime = TimeSpan.FromTicks((long)(simulatedTime.Ticks / 100d * interpreterTime.GetPercentSignalWait()));

            var roundFactor = GetSignalWaitRoundFactor(adjustedTime);

            // The result is always a whole multiple of the factor, so small values can vanish: 20
            // ms gives 20 / 48 = 0.42, which rounds to 0 ms. Math.Round rounds exact halves to
            // even.
            adjustedTime = TimeSpan.FromMilliseconds((int)(Math.Round(adjustedTime.TotalMilliseconds / roundFactor, 0) * roundFactor));

            return adjustedTime;
        }

        private double GetSignalWaitRoundFactor(TimeSpan adjustedTime)
        {
            // These numbers are used as round factors
            // they allow to summarize effects of rounding
            // to the next time that is possible with these numbers
            // Getting as close as possible to the original time
            if (adjustedTime.TotalMilliseconds < 100) return 48;
            if (adjustedTime.TotalMilliseconds < 1_000) return 96;
            if (adjustedTime.TotalMilliseconds < 5_000) return 252;

            return 504;
        }

        private void UpdateMotionSummary(TraceEntry entry, MotionTraceEntry motionTraceEntry)
        {
            // The motion's own statement can differ from the statement being traced, for example
            // when a built-in function issues the motion.
            var motionIdentifier = StatementIdentifier.For(motionTraceEntry.Statement);
            var statementIdentifier = StatementIdentifier.For(entry.Statement);

            if (!Equals(motionIdentifier, statementIdentifier))
            {
                // Motion in built-in functions are added to motion summary of the motion statement.
                // e.g. PITCH_CARTESIAN, otherwise functions would induce motions added.
                // The correct motion statement is fetched from the
                // annotation data of the motion block in the interpreter.
                GetOrAddMotionSummary(motionIdentifier).Update(motionTraceEntry);

                // Only in case the Motion has been declared in a built-in function
                // and is in a fold, we add motions of the parent fold.
                var parentFold = motionTraceEntry.Statement.ParentFold;
                if (parentFold != null && IsStatementInStatement(parentFold, entry.Statement))
                {
                    var foldIdentifier = StatementIdentifier.For(parentFold);
                    GetOrAddMotionSummary(foldIdentifier).Update(motionTraceEntry);
                }
            }

            // The traced statement and its relevant parents are updated from the trace entry,
            // while the motion statement and fold above were updated from the motion entry.
            GetOrAddMotionSummary(statementIdentifier).Update(entry);

            foreach (var parent in GetAllRelevantParents(entry))
            {
                var parentIdentifier = StatementIdentifier.For(parent.Statement);
                GetOrAddMotionSummary(parentIdentifier).Update(entry);
            }
        }

        /// <summary>
        /// Gets the summary for the identifier, creating and storing an empty one on first use.
        /// </summary>
        private MotionSummary GetOrAddMotionSummary(StatementIdentifier statementIdentifier)
        {
            if (recordedMotionSummaries.TryGetValue(statementIdentifier, out var motionSummary))
            {
                return motionSummary;
            }

            motionSummary = new MotionSummary();
            recordedMotionSummaries.Add(statementIdentifier, motionSummary);

            return motionSummary;
        }
        

        /// <summary>
        /// Walks from the entry through every GetParent ancestor, creating summaries as needed, so
        /// a timer stop also counts for all enclosing statements; the event reports only the
        /// innermost statement.
        /// </summary>
        private void RecordTimerStop(int index, TraceEntry traceEntry, TimePair timePair)
        {
            if (traceEntry == null) return;

            var entry = traceEntry;
            while (entry != null)
            {
                var key = StatementIdentifier.For(entry.Statement);
                if (!recordedTimerStops.TryGetValue(key, out var summaryDict))
                {
                    summaryDict = new Dictionary<int, TimerSummary>();
                    recordedTimerStops.Add(key, summaryDict);
                }

                if (!summaryDict.TryGetValue(index, out var operand))
                {
                    operand = new TimerSummary();
                    summaryDict.Add(index, operand);
                }

                operand.Update(timePair);

                entry = entry.GetParent();
            }

            TimerStopped?.Invoke(this, new TimerStopEventArgs(index, StatementIdentifier.For(traceEntry.Statement)));
        }

        /// <summary>
        /// Uses the same ancestor walk as timer stops; WaitChanged is raised once, after all levels
        /// are updated.
        /// </summary>
        private void RecordWaitTime(TraceEntry traceEntry, TimePair timePair)
        {
            if (traceEntry == null) return;

            var entry = traceEntry;
            while (entry != null)
            {
                var id = StatementIdentifier.For(entry.Statement);
                if (!recordedWaitTimeSummaries.TryGetValue(id, out var timeSummary))
                {
                    timeSummary = new WaitTimeSummary();
                    recordedWaitTimeSummaries.Add(id, timeSummary);
                }

                timeSummary.Update(timePair);

                entry = entry.GetParent();
            }

            WaitChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Searches newest first, so the latest trigger with the id wins; if no trigger with that
        /// id is found, the result is zero.
        /// </summary>
        private TimeSpan GetTriggerTime(int triggerId)
        {
            foreach (var pair in occurredTriggers)
            {
                if (pair.Trigger.TriggerId == triggerId)
                {
                    // If the trigger is somehow wrongly defined 
                    // (even though they are supposed to be positive)
                    // then we might introduce wrongly negative wait times,
                    // so we opt for 0 in case trigger time is 0 or below.
                    if (pair.Trigger.Time <= TimeSpan.Zero)
                    {
                        return TimeSpan.Zero;
                    }

                    // A current or completed motion, or one without a duration, gives the full
                    // trigger time. Otherwise the motion duration is subtracted: a 500 ms trigger
                    // on a pending 300 ms motion gives 200 ms.
                    if (pair.Motion.State == MotionState.Current ||
                        pair.Motion.State == MotionState.Completed ||
                        pair.Motion.Duration == null)
                    {
                        return pair.Trigger.Time;
                    }

                    return pair.Trigger.Time - pair.Motion.Duration.Value;
                }
            }

            return TimeSpan.Zero;
        }
    }
}
