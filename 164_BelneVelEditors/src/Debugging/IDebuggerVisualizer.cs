/*
 * Debugger view state: attachment, need for synchronization, current and advance lines, and a
 * StatusChanged event.
 */
using System;

namespace BelneVel.Editors.Debugging
{
    public interface IDebuggerVisualizer
    {
        event EventHandler StatusChanged;

        bool IsAttached { get; }

        bool RequiresSynchronization { get; }

        int GetAdvanceLin();

        int GetLine();
    }
}
