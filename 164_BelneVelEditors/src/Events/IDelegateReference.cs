/*
 * Wraps a reference to a delegate, exposed through Target.
 */
using System;

namespace BelneVel.Editors.Events
{
    public interface IDelegateReference
    {
        Delegate Target { get; }
    }
}
