/*
 * Wraps an ordinal, case-sensitive dictionary of control bar frames and forwards every IDictionary
 * member to it. The one difference is that reading a missing key through the indexer yields null
 * instead of throwing. Add still throws on a duplicate name, while the indexer setter overwrites.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Syritia.UIFramework.Implementation
{
    /// <summary>
    /// The control bars of a user interface by their system names. Asked for a name it does not hold it answers
    /// null, as the components that look up control bars expect.
    /// </summary>
    public class ControlBarFrameDictionary : IDictionary<string, IControlBarFrame2>
    {
        /// <summary>
        /// Ordinal comparison makes Main and main different names.
        /// </summary>
        private readonly Dictionary<string, IControlBarFrame2> frames = new Dictionary<string, IControlBarFrame2>(StringComparer.Ordinal);

        public int Count => this.frames.Count;

        public bool IsReadOnly => false;

        public ICollection<string> Keys => this.frames.Keys;

        public ICollection<IControlBarFrame2> Values => this.frames.Values;

        public IControlBarFrame2 this[string key]
        {
            get
            {
                // A stored null and a missing name both read as null here, so use ContainsKey or
                // TryGetValue to tell them apart; a null key still throws ArgumentNullException
                // from the inner dictionary.
                return this.frames.TryGetValue(key, out IControlBarFrame2 frame) ? frame : null;
            }

            set
            {
                this.frames[key] = value;
            }
        }

        public void Add(string key, IControlBarFrame2 value)
        {
            this.frames.Add(key, value);
        }

        public void Add(KeyValuePair<string, IControlBarFrame2> item)
        {
            this.frames.Add(item.Key, item.Value);
        }

        public void Clear()
        {
            this.frames.Clear();
        }

        public bool Contains(KeyValuePair<string, IControlBarFrame2> item)
        {
            // Matches only when the name exists and its frame equals the given one by default
            // equality.
            return ((ICollection<KeyValuePair<string, IControlBarFrame2>>)this.frames).Contains(item);
        }

        public bool ContainsKey(string key)
        {
            return this.frames.ContainsKey(key);
        }

        public void CopyTo(KeyValuePair<string, IControlBarFrame2>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<string, IControlBarFrame2>>)this.frames).CopyTo(array, arrayIndex);
        }

        public IEnumerator<KeyValuePair<string, IControlBarFrame2>> GetEnumerator()
        {
            // Enumeration follows the inner dictionary's order, which is not defined.
            return this.frames.GetEnumerator();
        }

        public bool Remove(string key)
        {
            return this.frames.Remove(key);
        }

        public bool Remove(KeyValuePair<string, IControlBarFrame2> item)
        {
            // Removes only when both the name and the frame match.
            return ((ICollection<KeyValuePair<string, IControlBarFrame2>>)this.frames).Remove(item);
        }

        public bool TryGetValue(string key, out IControlBarFrame2 value)
        {
            return this.frames.TryGetValue(key, out value);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
