/*
 * Contract for one program interpreter. It exposes state and step mode, each reported through its
 * own event, plus its call stack and selected path. It offers commands to start (optionally up to
 * a given line), stop, reset, deselect or select a line.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.KrlController.Core
{
    public interface IInterpreter
    {
        event EventHandler<InterpreterStateChangedEventArgs> StateChanged;

        event EventHandler<StepModeChangedEventArgs> StepModeChanged;

        InterpreterState State { get; }

        ICallStack CallStack { get; }

        StepMode StepMode { get; set; }

        InterpreterType InterpreterType { get; }

        string Path { get; }

        void Start();

        void Start(int lineToStop);

        void Stop();

        void Reset();

        void Deselect();

        IReadOnlyList<string> GetLinkedFiles();
        void SelectLine(int line);
    }
}
