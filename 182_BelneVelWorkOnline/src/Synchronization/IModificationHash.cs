/*
 * Path-keyed store of modifications that supports add, contains and get, and is released through
 * Dispose.
 */
using System;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Synchronization
{
    public interface IModificationHash : IDisposable
    {
        bool Contains(string path);
        Modification Get(string path);
        void Add(Modification modification);
    }
}
