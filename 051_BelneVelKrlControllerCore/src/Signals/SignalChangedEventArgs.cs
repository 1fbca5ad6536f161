/*
 * Event data for ISignals.Changed. It names the signal by type and index and carries its new and
 * old values.
 */
using System;

namespace BelneVel.KrlController.Core.Signals
{
    public class SignalChangedEventArgs : EventArgs
    {
        #region Constructors and Destructors

        /// <summary>
        /// The constructor takes newValue before oldValue, so callers must keep that order.
        /// </summary>
        public SignalChangedEventArgs(SignalType type, int index, object newValue, object oldValue)
        {
            this.Type = type;
            this.Index = index;
            this.NewValue = newValue;
            this.OldValue = oldValue;
        }

        #endregion

        #region Public Properties

        public int Index { get; }

        public object NewValue { get; }

        public object OldValue { get; }

        public SignalType Type { get; }

        #endregion
    }
}
