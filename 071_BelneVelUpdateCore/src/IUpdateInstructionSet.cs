/*
 * Ordered instructions of one update with string attributes; StartType says how it begins,
 * ScheduledStartTime when it is scheduled.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.Update.Core
{
    public interface IUpdateInstructionSet
    {
        IReadOnlyList<IUpdateInstruction> Instructions { get; }

        IDictionary<string, string> Attributes { get; }

        UpdateStartType StartType { get; }

        DateTime ScheduledStartTime { get; }
    }
}
