using System;
using System.Collections;
using System.Collections.Generic;

namespace Syritia.Internal
{
    /// <summary>
    /// The elements of a configuration section in file order.
    /// </summary>
    public class SyritiaConfigElementCollection : IEnumerable
    {
        private readonly List<SyritiaConfigElement> elements = new List<SyritiaConfigElement>();

        public int Count => this.elements.Count;

        public SyritiaConfigElement this[int index] => this.elements[index];

        public void Add(SyritiaConfigElement element)
        {
            this.elements.Add(element);
        }

        public void Clear()
        {
            this.elements.Clear();
        }

        /// <summary>
        /// Reads every element as an object of the given type and returns them as an array of that type.
        /// </summary>
        public Array ToDataArray(Type itemType)
        {
            Array result = Array.CreateInstance(itemType, this.elements.Count);
            for (int i = 0; i < this.elements.Count; i++)
            {
                result.SetValue(this.elements[i].GetData(itemType), i);
            }

            return result;
        }

        public IEnumerator GetEnumerator()
        {
            return this.elements.GetEnumerator();
        }
    }
}
