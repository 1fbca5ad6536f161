/*
 * Raises a cancellable CloseRequest event, so handlers can set Cancel to veto closing.
 */
using System;
using System.ComponentModel;

namespace BelneVel.Editors.Krl.Refactoring.CleanUp
{
    public interface ICloseRequest
    {
        event EventHandler<CancelEventArgs> CloseRequest;
    }
}
