/*
 * A keyed collection that raises collection-change and property-change events on every insert,
 * removal, replacement and clear. It does so by overriding the protected hooks that
 * KeyedCollection's public mutators go through. Each hook changes the base collection first, so
 * handlers see the new state, and then raises Count, Item[] and the collection change in that
 * order. Subclasses still supply the key of each item.
 */
namespace BelneVel.CoreUtil.Collections.ObjectModel
{
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;

    /// <summary>
    /// A keyed collection that reports its changes like an <see cref="ObservableCollection{T}"/>.
    /// </summary>
    public abstract class ObservableKeyedCollection<TKey, TItem> : KeyedCollection<TKey, TItem>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the item of a key; setting replaces the item of that key, or adds it when the key is new.
        /// </summary>
        public new TItem this[TKey key]
        {
            get => base[key];
            set
            {
                if (this.Contains(key))
                {
                    // Replaces in place at the old item's index, so the position is kept and a
                    // single Replace event is raised. The stored key follows the new item's own
                    // key, not the indexer argument.
                    this.SetItem(this.IndexOf(base[key]), value);
                }
                else
                {
                    // Adding also goes through InsertItem, so a new key raises an Add event at the
                    // end of the list.
                    this.Add(value);
                }
            }
        }

        protected override void InsertItem(int index, TItem item)
        {
            base.InsertItem(index, item);
            this.OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        protected override void RemoveItem(int index)
        {
            // Read before removal, because the event must report the removed item together with
            // its old index.
            var item = this[index];
            base.RemoveItem(index);
            this.OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        protected override void SetItem(int index, TItem item)
        {
            // Captured first, because the Replace event needs both the old and the new item.
            var oldItem = this[index];
            base.SetItem(index, item);
            this.OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, oldItem, index));
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            // Reset carries no items, so listeners have to re-read the whole collection.
            this.OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void OnChanged(NotifyCollectionChangedEventArgs e)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.Count)));
            // "Item[]" is the property name that WPF bindings watch for indexer changes.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
            this.CollectionChanged?.Invoke(this, e);
        }
    }
}
