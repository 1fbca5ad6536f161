namespace BelneVel.CoreUtil.Collections.Generic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A one-to-one map that finds the value by its key and the key by its value.
    /// </summary>
    public class TwoWayDictionary<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> byKey = new Dictionary<TKey, TValue>();
        private readonly Dictionary<TValue, TKey> byValue = new Dictionary<TValue, TKey>();

        /// <summary>
        /// Setting replaces the key's value; a key not there yet is added.
        /// </summary>
        public TValue this[TKey key]
        {
            get => this.byKey[key];
            set
            {
                if (this.byKey.TryGetValue(key, out var old))
                {
                    this.byValue.Remove(old);
                }

                this.byKey[key] = value;
                this.byValue[value] = key;
            }
        }

        /// <summary>
        /// Adds the pair; throws when the key is there already.
        /// </summary>
        public void AddByKey(TKey key, TValue value)
        {
            this.byKey.Add(key, value);
            this.byValue[value] = key;
        }

        /// <summary>
        /// Adds the pair; throws when the value is there already.
        /// </summary>
        public void AddByValue(TValue value, TKey key)
        {
            this.byValue.Add(value, key);
            this.byKey[key] = value;
        }

        public bool ContainsKey(TKey key)
        {
            return this.byKey.ContainsKey(key);
        }

        public bool ContainsValue(TValue value)
        {
            return this.byValue.ContainsKey(value);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return this.byKey.TryGetValue(key, out value);
        }

        public bool RemoveValue(TValue value)
        {
            if (!this.byValue.TryGetValue(value, out var key))
            {
                return false;
            }

            this.byValue.Remove(value);
            this.byKey.Remove(key);
            return true;
        }

        public TValue FirstOrDefaultValue(Func<TValue, bool> predicate)
        {
            return this.byKey.Values.FirstOrDefault(predicate);
        }

        public IEnumerable<T> ValuesOfType<T>()
        {
            return this.byKey.Values.OfType<T>();
        }

        public void Clear()
        {
            this.byKey.Clear();
            this.byValue.Clear();
        }
    }
}
