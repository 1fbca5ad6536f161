/*
 * Event data carrying the repository item that a change concerns, set once in the constructor and
 * read through ChangedItem.
 */
using System;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Repository
{
    public class RepositoryChangedEventArgs : EventArgs
    {
        public RepositoryChangedEventArgs(IRepositoryItem repositoryItem)
        {
            ChangedItem = repositoryItem;
        }

        public IRepositoryItem ChangedItem { get; private set; }
    }
}
