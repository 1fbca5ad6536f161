/*
 * Disposable watch on one variable. It raises Changed and exposes the latest variable and an error
 * message.
 */
using System;

namespace BelneVel.KrlController.Core.Memory
{
    public interface IVariableMonitor : IDisposable
    {
        event EventHandler Changed;

        VariableIdentifier Identifier { get; }

        string ErrorMessage { get; }

        IVariable Variable { get; }
    }
}
