/*
 * Trace collector that keeps only the entries passed to Add, in a TraceCollection. Every motion,
 * wait, timer and update notification is accepted and ignored.
 */
using System;

namespace BelneVel.KrlInterpreter.Tracing
{
    public class DefaultTraceDataCollector : ITraceDataCollector
    {
        /// <summary>
        /// Uses TraceCollection's parameterless constructor. The other constructor passes
        /// maxCapacity through to it.
        /// </summary>
        public DefaultTraceDataCollector()
        {
            Trace = new TraceCollection();
        }

        public DefaultTraceDataCollector(int maxCapacity)
        {
            Trace = new TraceCollection(maxCapacity);
        }
        
        public void Add(TraceEntry entry)
        {
            // The only method that changes Trace. Callers read the collected entries through that
            // property.
            Trace.Add(entry);
        }

        public void MotionAdd(TraceEntry entry, MotionTraceEntry motionTrace)
        {
        }

        public void MotionDiscard(TraceEntry entry, MotionTraceEntry motionTrace)
        {
        }

        public void MotionComplete(TraceEntry entry, MotionTraceEntry motionTraceEntry)
        {
        }

        public void MotionTrigger(TraceEntry entry, MotionTraceEntry motionTraceEntry, MotionTriggerEntry triggerEntry)
        {
        }

        public void MotionActivate(TraceEntry entry, MotionTraceEntry motionTraceEntry)
        {
        }

        public void Update(TraceEntry entry, InterpreterTimeSpan duration)
        {
        }

        public void WaitActivate(TraceEntry entry, WaitType waitType)
        {
        }

        public void WaitDeactivate(TraceEntry entry)
        {
        }

        public void CalculatedWaitSecTimeUpdate(TraceEntry entry, TimeSpan? value)
        {
        }

        public void TimerUpdate(TraceEntry entry, TimerTraceEntry timerTraceEntry)
        {
        }

        public TraceCollection Trace { get; }
    }
}
