/*
 * Declares the interpreter contract and a collection of interpreters. A single interpreter reports
 * its program name, mode, state, caller stack, link list and program information, and raises
 * events when these change. It is driven by Select, Start, Stop, Reset, Cancel and SetLine. The
 * collection is indexed by position or by InterpreterTypes, and it offers Select, Run, Execute and
 * DisableStart without naming an interpreter.
 */
using System;

namespace BelneVel.KRCModel.Robot.Interpreter
{
    #region Delegates

    public delegate void ProIPChangedEventHandler(object sender, ProIPChangedEventArgs ea);
    public delegate void ProgramModeChangedEventHandler(object sender, ProgramModeChangedEventArgs ea);
    public delegate void ProgramNameChangedEventHandler(object sender, ProgramNameChangedEventArgs ea);
    public delegate void ProgramStateChangedEventHandler(object sender, ProgramStateChangedEventArgs ea);

    #endregion Delegates

    /// <summary>
    /// Interface of interpreter classes
    /// </summary>
    public interface IInterpreter
    {
        /// <summary>
        /// ProIPChanged and ProIP are marked obsolete in favour of ProgramInfoChanged and
        /// ProgramInfo, so new code should use those two.
        /// </summary>
        [Obsolete( "Use ProgramInfoChanged" )]
        event ProIPChangedEventHandler ProIPChanged;

        event EventHandler<ProgramInfoChangedEventArgs> ProgramInfoChanged;
        event ProgramModeChangedEventHandler ProgramModeChanged;
        event ProgramNameChangedEventHandler ProgramNameChanged;
        event ProgramStateChangedEventHandler ProgramStateChanged;
        event EventHandler RunFailedChanged;

        CallerStackItem[] CallerStack { get; }

        string[] LinkList { get; }

        [Obsolete( "Use ProgramInfo instead" )]
        ProcessInstructionPointer ProIP { get; }

        ProgramInformation ProgramInfo { get; }

        ProModes ProgramMode { get; set; }

        string ProgramName { get; }

        ProStates ProgramState { get; }

        InterpreterTypes Type { get; }

        bool RunFailed { get; }

        void Cancel();

        void Reset();

        void Select(string name, string parameter, bool forceSelect);

        void Start();

        void Stop();

        void SetLine(int lineNumber);
    }

    public interface IInterpreters
    {
        IInterpreter this[int index] { get; }

        IInterpreter this[InterpreterTypes type] { get; }

        void DisableStart(bool disable, string errorMsg);
        void Execute(string command);
        void Run(string name, string parameter, bool forceRun);
        void Select(string name, string parameter, bool forceSelect);
    }
}
