/*
 * Carries one synchronization's repository, its modification tree, its pending modifications and
 * those in the current context between the steps of a sync command.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
    using System.Collections.Generic;

    using BelneVel.WorkOnline.Contracts;

    public class SyncData
    {
        public SyncData(IFileRepository repository)
        {
            this.Repository = repository;
        }

        public ICollection<Modification> Modifications { get; set; }

        public ICollection<Modification> CurrentContextModifications { get; set; }

        public IModificationTree ModificationTree { get; set; }

        public IFileRepository Repository { get; set; }

        /// <summary>
        /// Checks only Repository and Modifications; the tree and the context list may still be
        /// null.
        /// </summary>
        public bool IsComplete()
        {
            return this.Repository != null && this.Modifications != null;
        }
    }
}
