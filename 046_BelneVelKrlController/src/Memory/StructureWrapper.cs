/*
 * Presents an interpreter structure as a read-only dictionary of element values with
 * case-insensitive keys. The constructor walks the structure once and keeps only the components
 * reported as initialized. It passes each raw value through the caller's createValueWrapper, so
 * nested values are wrapped the same way. The key set is fixed when the wrapper is built, while
 * ToString still delegates to the live structure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BelneVel.KrlController.Core.Memory;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlController.Memory
{
    /// <summary>
    /// Wraps a structure for access in <see cref="IMemoryAccess"/>.
    /// </summary>
    internal class StructureWrapper : IStructureValue
    {
        private readonly IStructure structure;

        private readonly Dictionary<string, IStructureElementValue> elements;

        public StructureWrapper(IStructure structure, Func<object, object> createValueWrapper)
        {
            this.structure = structure;
            // TypeInfo may be null, and then TypeName is null as well.
            TypeName = structure.TypeInfo?.TypeName;
            // Lookups ignore case, so "Pos" and "POS" reach the same element.
            elements = new Dictionary<string, IStructureElementValue>(StringComparer.InvariantCultureIgnoreCase);
            foreach (KeyValuePair<string, object> pair in structure)
            {
                // Uninitialized components are skipped, so they are missing from Count and Keys,
                // and the indexer throws KeyNotFoundException for them.
                if (structure.IsComponentInitialized(pair.Key))
                {
                    elements.Add(pair.Key, new StructureElement(pair.Key, createValueWrapper(structure[pair.Key])));
                }
            }
        }

        public string TypeName { get; }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<KeyValuePair<string, IStructureElementValue>> GetEnumerator()
        {
            return elements.GetEnumerator();
        }

        public int Count => elements.Count;

        /// <inheritdoc />
        public bool ContainsKey(string key)
        {
            return elements.ContainsKey(key);
        }

        /// <inheritdoc />
        public bool TryGetValue(string key, out IStructureElementValue value)
        {
            return elements.TryGetValue(key, out value);
        }

        /// <inheritdoc />
        public IStructureElementValue this[string key] => elements[key];

        /// <inheritdoc />
        public IEnumerable<string> Keys => elements.Keys;

        /// <inheritdoc />
        public IEnumerable<IStructureElementValue> Values => elements.Values;

        public override string ToString()
        {
            return structure.ToString();
        }
    }
}
