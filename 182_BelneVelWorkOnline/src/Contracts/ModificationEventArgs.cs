/*
 * Event data carrying one Modification.
 */
using System;

namespace BelneVel.WorkOnline.Contracts
{
    public class ModificationEventArgs : EventArgs
    {
        public ModificationEventArgs(Modification modification)
        {
            this.Modification = modification;
        }

        /// <summary>
        /// Assigned only by the constructor.
        /// </summary>
        public Modification Modification { get; private set; }
    }
}
