/*
 * Event arguments that carry the previous and the new controller when the current one changes; the
 * constructor checks neither, so either may be null.
 */
using System;
using BelneVel.KrlController.Core;

namespace LanviTix.ProgrammingCore
{
    public class KrlControllerChangedEventArgs : EventArgs
    {
        public KrlControllerChangedEventArgs(IKrlController oldValue, IKrlController value)
        {
            Value = value;
            OldValue = oldValue;
        }

        public IKrlController Value { get; }

        public IKrlController OldValue { get; }
    }
}
