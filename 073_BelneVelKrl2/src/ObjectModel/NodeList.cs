using System;
using System.Collections.ObjectModel;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    /// Child nodes of one owner: every node put in gets the owner as parent, and the owner can
    /// follow additions, insertions and removals through callbacks.
    /// </summary>
    internal class NodeList<T> : Collection<T> where T : class
    {
        private readonly KrlNode owner;
        private readonly Action<T> added;
        private readonly Action<T> removed;
        private readonly Action<int, T> inserted;

        public NodeList(KrlNode owner)
            : this(owner, null, null, null)
        {
        }

        public NodeList(KrlNode owner, Action<T> added, Action<T> removed, Action<int, T> inserted)
        {
            this.owner = owner;
            this.added = added;
            this.removed = removed;
            this.inserted = inserted;
        }

        protected override void InsertItem(int index, T item)
        {
            bool append = index == Count;
            base.InsertItem(index, item);
            if (item is KrlNode node)
                node.Parent = owner;
            if (append)
                added?.Invoke(item);
            else
                inserted?.Invoke(index, item);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            removed?.Invoke(item);
        }
    }
}
