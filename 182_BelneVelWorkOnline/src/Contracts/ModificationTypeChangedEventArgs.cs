/*
 * Event data pairing a modification type before and after a change.
 */
using System;

namespace BelneVel.WorkOnline.Contracts
{
    public class ModificationTypeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Both values are fixed here and cannot be changed afterwards.
        /// </summary>
        public ModificationTypeChangedEventArgs(ModificationType oldValue, ModificationType newValue)
        {
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }

        public ModificationType OldValue { get; private set; }
        public ModificationType NewValue { get; private set; }
    }
}
