/*
 * Keeps handlers under keys of type T, so events can be added, removed and raised for a single
 * key.
 */
using System;

namespace UX.LanviTix.ProcessLayer.Common.General.Utilities
{
    public interface IEventSet<T>
    {
        void Add(T eventKey, Delegate handler);

        EventSetAccessor<T> GetAccessor(T eventKey);

        void Raise(T eventKey, object sender, EventArgs e);

        void Remove(T eventKey, Delegate handler);
    }
}
