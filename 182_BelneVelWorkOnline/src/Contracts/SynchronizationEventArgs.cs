/*
 * Event data for a synchronization of one repository, carrying the per-element results and any
 * error.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.WorkOnline.Contracts
{
    public class SynchronizationEventArgs : EventArgs
    {
        public SynchronizationEventArgs(IFileRepository repository)
        {
            this.Repository = repository;
        }

        public IFileRepository Repository { get; set; }

        private IList<SyncElement> elements;

        public IList<SyncElement> Elements
        {
            get
            {
                // Never returns null: an empty array is created on first read, or after null is
                // assigned. An array cannot grow, so callers that add elements must first assign
                // their own list.
                return this.elements ?? (this.elements = new SyncElement[0]);
            }

            set
            {
                this.elements = value;
            }
        }
        
        public Exception Error { get; set; }
    }
}
