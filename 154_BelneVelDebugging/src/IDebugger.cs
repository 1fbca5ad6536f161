using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace BelneVel.Debugging
{
    /// <summary>
    /// Represents a generic debugger.
    /// </summary>
    public interface IDebugger : IServiceContainer, IDisposable
    {
        #region MyRegion

        /// <summary>
        /// Occurs when the debugger has been attached to the robot.
        /// </summary>
        event EventHandler Attached;

        /// <summary>
        /// Occurs when the debugger is going to be attached to the robot.
        /// Implement a delegate to this event and set the <see cref="System.ComponentModel.CancelEventArgs.Cancel"/> property to cancel attaching.
        /// </summary>
        event EventHandler<DebuggerCancelEventArgs> Attaching;

        /// <summary>
        /// Occurs if the debugger could not be attached.
        /// </summary>
        event EventHandler<DebuggerFailedEventArgs> DebuggingFailed;

        /// <summary>
        /// Occurs when the debugger is going to be detached from the robot.
        /// Implement a delegate to this event and set the <see cref="System.ComponentModel.CancelEventArgs.Cancel"/> property to cancel detaching.
        /// </summary>
        event EventHandler<DebuggerCancelEventArgs> Detaching;

        /// <summary>
        /// Occurs when the debugger has been detached from the robot.
        /// </summary>
        event EventHandler Detached;

        /// <summary>
        /// Occurs when the current program is being aborted.
        /// </summary>
        event EventHandler Aborted;

        /// <summary>
        /// Occurs when the state of the selected program changed.
        /// </summary>
        event EventHandler<InterpreterEventArgs> InterpreterStateChanged;

        /// <summary>
        /// Occurs when interpreter has been selected.
        /// </summary>
        event EventHandler<InterpreterEventArgs> SelectedProgramChanged;

        /// <summary>
        /// Occurs when the position of the debugger has changed.
        /// </summary>
        event EventHandler PositionChanged;

        /// <summary>
        /// Occurs when the controller tries to automatically select a program and the user can confirm this program.
        /// Implement a delegate to this event and set the <see cref="DebuggerProgramChangedEventArgs.CancelRequested"/> property to cancel selection.
        /// </summary>
        event EventHandler<DebuggerProgramChangedEventArgs> ProgramChanged;

        #endregion MyRegion

        /// <summary>
        /// Speicht, ob die Debuggerschnittstelle standardmäßig eine Programmauswahl akzeptiert.
        /// </summary>
        bool DefaultProgramSelectionAllowed { get; }

        /// <summary>
        /// Falls das Robotersystem in einer virtuellen Umgebung gestartet wurde (Roboterkontroller, Simulation), liefert FileStore die reale, lokale Position der virtuellen Datei (Submit/KRC).
        /// </summary>
        IFileStore FileStore { get; }

        /// <summary>
        /// Returns all available interpreters.
        /// </summary>
        ICollection<IInterpreter> AllInterpreters { get; }

        /// <summary>
        /// Returns the call stack of the debugger.
        /// </summary>
        Stack<InterpreterPosition> CallStack { get; }

        /// <summary>
        /// Returns the group name of the debugger.
        /// </summary>
        string GroupName { get; }

        /// <summary>
        /// Returns the display name of the debugger.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Returns the current position of the debugger.
        /// </summary>
        InterpreterPosition Position { get; }

        /// <summary>
        /// Returns the forward position of the debugger.
        /// </summary>
        InterpreterPosition AdvancePosition { get; }

        /// <summary>
        /// Returns true if debugger is attached, otherwise false.
        /// </summary>
        bool IsAttached { get; }

        /// <summary>
        /// Returns the <see cref="DebuggerOptions"/>.
        /// </summary>
        DebuggerOptions Options { get; }

        /// <summary>
        /// Returns the <see cref="IVariableService"/> of the debugger.
        /// </summary>
        IVariableService VariableService { get; }

        /// <summary>
        /// Attaches the debugger to the robot controller.
        /// </summary>
        void Attach();

        /// <summary>
        /// Detaches the debugger from the robot controller.
        /// </summary>
        void Detach();

        /// <summary>
        /// Returns a specific interpreter from <see cref="AllInterpreters"/>.
        /// </summary>
        /// <param name="type">The <see cref="InterpreterType"/>.</param>
        /// <returns>The specified <see cref="IInterpreter"/> instance.</returns>
        IInterpreter GetInterpreter(InterpreterType type);
    }
}
