/*
 * Immutable trace record of one trigger: its id, its statement node and a time value, all fixed at
 * construction.
 */
using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Tracing
{
    public class MotionTriggerEntry
    {
        public MotionTriggerEntry(int triggerId, IKrlNode trigger, TimeSpan time)
        {
            TriggerId = triggerId;
            Trigger = trigger;
            Time = time;
        }
        
        public int TriggerId { get; }

        public IKrlNode Trigger { get; }

        public TimeSpan Time { get; }

        public override string ToString()
        {
            return $"Trigger: {Trigger}, TriggerId: {TriggerId}, Time: {Time}";
        }
    }
}
