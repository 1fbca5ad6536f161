/*
 * Wraps a Dictionary and sends every change through Raise, which fires CollectionChanged, then
 * PropertyChanged for Count and for "Item[]", the name WPF bindings use for indexers. Event items
 * are key-value pairs. Reads and enumeration go straight to the inner dictionary, and Keys and
 * Values are its live collections.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace LanviTix.Properties
{
    /// <summary>
    /// A dictionary that tells listeners about each added, replaced and removed entry.
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        private readonly Dictionary<TKey, TValue> items;

        public ObservableDictionary()
        {
            this.items = new Dictionary<TKey, TValue>();
        }

        /// <summary>
        /// Keys are matched by the given comparer. Example: with StringComparer.OrdinalIgnoreCase,
        /// setting this["A"] after Add("a", 1) replaces the entry; the event reports pairs keyed
        /// "A" while the stored key stays "a".
        /// </summary>
        public ObservableDictionary(IEqualityComparer<TKey> comparer)
        {
            this.items = new Dictionary<TKey, TValue>(comparer);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Count => this.items.Count;

        public bool IsReadOnly => false;

        public ICollection<TKey> Keys => this.items.Keys;

        public ICollection<TValue> Values => this.items.Values;

        public TValue this[TKey key]
        {
            get => this.items[key];
            set
            {
                // For an existing key this raises Replace with the new and old pair and leaves the
                // count unchanged; a missing key goes through Add and raises Add.
                if (this.items.TryGetValue(key, out TValue old))
                {
                    this.items[key] = value;
                    this.Raise(new NotifyCollectionChangedEventArgs(
                        NotifyCollectionChangedAction.Replace,
                        new KeyValuePair<TKey, TValue>(key, value),
                        new KeyValuePair<TKey, TValue>(key, old)));
                }
                else
                {
                    this.Add(key, value);
                }
            }
        }

        public void Add(TKey key, TValue value)
        {
            // A duplicate key makes Dictionary.Add throw before any event is raised, so listeners
            // never see a failed add.
            this.items.Add(key, value);
            this.Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
        }

        public void Add(KeyValuePair<TKey, TValue> item) => this.Add(item.Key, item.Value);

        public bool Remove(TKey key)
        {
            if (!this.items.TryGetValue(key, out TValue old))
            {
                return false;
            }

            this.items.Remove(key);
            this.Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new KeyValuePair<TKey, TValue>(key, old)));
            return true;
        }

        /// <summary>
        /// Removes only if both key and value match, with values compared by the default equality
        /// comparer; otherwise it returns false and raises no event.
        /// </summary>
        public bool Remove(KeyValuePair<TKey, TValue> item) => this.Contains(item) && this.Remove(item.Key);

        public void Clear()
        {
            this.items.Clear();
            // Reset is raised even when the dictionary was already empty.
            this.Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public bool Contains(KeyValuePair<TKey, TValue> item) => ((ICollection<KeyValuePair<TKey, TValue>>)this.items).Contains(item);

        public bool ContainsKey(TKey key) => this.items.ContainsKey(key);

        public bool TryGetValue(TKey key, out TValue value) => this.items.TryGetValue(key, out value);

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) => ((ICollection<KeyValuePair<TKey, TValue>>)this.items).CopyTo(array, arrayIndex);

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => this.items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

        private void Raise(NotifyCollectionChangedEventArgs args)
        {
            this.CollectionChanged?.Invoke(this, args);
            // Count is announced on every change, Replace included, though only Add, Remove and
            // Clear change it.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.Count)));
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
        }
    }
}
