/*
 * Presents a controller ComplexType as a read-only, case-insensitive dictionary of named elements,
 * each element's value converted once at construction by the supplied callback;
 * OnlineVariableMonitor passes its GetWrappedValue, so nested structures and structure arrays are
 * wrapped too.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BelneVel.Contracts.DataAccess;
using BelneVel.KrlController.Core.Memory;

namespace LanviTix.Programming.Online.KrlController
{
    internal class StructureWrapper : IStructureValue
    {
        private readonly ComplexType structure;
        private readonly Dictionary<string, IStructureElementValue> elements;

        public StructureWrapper(ComplexType structure,
            Func<object?, object?> createValueWrapper)
        {
            this.structure = structure;
            this.TypeName = structure.Name;
            // Lookups ignore case, so "X" and "x" address the same element; two element names that
            // differ only in case make Add throw ArgumentException.
            this.elements =
                new Dictionary<string, IStructureElementValue>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var element in structure.Elements)
            {
                this.elements.Add(element.Name, new StructureElement(element.Name, createValueWrapper(element.Element)));
            }
        }

        public string TypeName { get; }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public IEnumerator<KeyValuePair<string, IStructureElementValue>> GetEnumerator()
        {
            return this.elements.GetEnumerator();
        }

        public int Count => this.elements.Count;

        public bool ContainsKey(string key)
        {
            return this.elements.ContainsKey(key);
        }

        public bool TryGetValue(string key, out IStructureElementValue value)
        {
            // The out value is null when the key is missing.
            return this.elements.TryGetValue(key, out value!);
        }

        public IStructureElementValue this[string key] => this.elements[key];

        public IEnumerable<string> Keys => this.elements.Keys;

        public IEnumerable<IStructureElementValue> Values => this.elements.Values;

        /// <summary>
        /// Text comes from the underlying structure, not from the wrapped elements.
        /// </summary>
        public override string ToString()
        {
            return this.structure.ToString()!;
        }
    }
}
