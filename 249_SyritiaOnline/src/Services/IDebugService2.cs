using System;
using System.Collections.Generic;

namespace Syritia.Online.Services
{
    /// <summary>
    /// Breakpoints, call stack and stepping of the controller program.
    /// </summary>
    public interface IDebugService2
    {
        bool BreakpointsSupported { get; }

        /// <summary>
        /// All breakpoints set; an <see cref="System.ComponentModel.IBindingList"/> when the service reports changes.
        /// </summary>
        IList<Breakpoint> Breakpoints { get; }

        event EventHandler CallStackChanged;

        /// <summary>
        /// Null when the program is not halted.
        /// </summary>
        ICallStack2 GetCallStack();

        Breakpoint SetBreakpoint(string systemFile, string sourceFile, int line, int column);

        void ResetBreakpoint(Breakpoint breakpoint);

        void Step(StepKind kind);
    }
}
