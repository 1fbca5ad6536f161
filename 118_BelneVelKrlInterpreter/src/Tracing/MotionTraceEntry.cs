/*
 * Trace record of one motion statement: its state, its duration once executed, and any triggers.
 * Until the motion is executed, ToString shows the state where the duration would go.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Tracing
{
    public class MotionTraceEntry
    {
        public MotionTraceEntry(IKrlNode statement)
        {
            Statement = statement;
            Duration = null;
            State = MotionState.NotExecuted;
        }

        public IKrlNode Statement { get; }
        public TimeSpan? Duration { get; internal set; }
        public MotionState State { get; internal set; }

        /// <summary>
        /// The constructor does not set this, so it stays null until assigned. GetTriggerInfo
        /// treats null the same as an empty list.
        /// </summary>
        public IList<MotionTriggerEntry> Triggers { get; internal set; }

        public override string ToString()
        {
            switch (State)
            {
                case MotionState.NotExecuted:
                    return $"Statement: {Statement}, Duration: [not executed]{GetTriggerInfo()}";
                case MotionState.Active:
                    return $"Statement: {Statement}, Duration: [active]{GetTriggerInfo()}";
                case MotionState.ActiveRobotStopped:
                    return $"Statement: {Statement}, Duration: [active robot stopped]{GetTriggerInfo()}";
                case MotionState.Executed:
                    return $"Statement: {Statement}, Duration: {Duration}{GetTriggerInfo()}";
                default:
                    // Any state value other than the four handled here throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        string GetTriggerInfo()
        {
            if (Triggers == null || Triggers.Count == 0)
            {
                return string.Empty;
            }

            // Example: three triggers append ", Triggers: 3".
            return $", Triggers: {Triggers.Count}";
        }
    }
}
