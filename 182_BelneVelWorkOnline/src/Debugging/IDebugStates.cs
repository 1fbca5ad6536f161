/*
 * Reports whether a debugger is attached, with a change event, and gives a non-null debug state
 * for each repository item.
 */
using System;
using JetBrains.Annotations;
using BelneVel.WorkOnline.Debugging;

namespace BelneVel.WorkOnline.Debugging
{
    public interface IDebugStates
    {
        event EventHandler IsDebuggerAttachedChanged;
        bool IsDebuggerAttached { get; }

        [NotNull]
        DebugState GetDebugState(Contracts.IRepositoryItem item);
    }
}
