/*
 * Top-level disposable controller contract that groups the interpreters, messages, position data,
 * signals and variables. It raises events when interpreters are added or removed and when the
 * capability flags change. GetInterpreter looks an interpreter up by type, and Select takes an
 * interpreter type together with a path.
 */
using System;
using System.Collections.Generic;
using BelneVel.KrlController.Core.Memory;
using BelneVel.KrlController.Core.Messaging;
using BelneVel.KrlController.Core.Signals;

namespace BelneVel.KrlController.Core
{
    public interface IKrlController : IDisposable
    {
        event EventHandler<InterpetersChangedEventArgs> InterpretersChanged;

        event EventHandler<ControllerCapabilitiesChangedEventArgs> CapabilitiesChanged;

        ControllerCapability Capabilities { get; }

        IReadOnlyCollection<IInterpreter> Interpreters { get; }

        IMessages Messages { get; }

        IPositionData PositionData { get; }

        ISignals Signals { get; }

        IVariables Variables { get; }

        IInterpreter GetInterpreter(InterpreterType interpreterType);

        void Reload();

        void Select(InterpreterType interpreterType, string path);
    }
}
