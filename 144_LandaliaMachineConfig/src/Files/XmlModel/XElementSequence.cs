/*
 * Presents the same-named children of one parent XElement as a live ICollection of typed wrappers.
 * Nothing is cached: Count, Contains, Remove and enumeration query the parent's children each
 * time, and enumeration wraps every child anew through the create delegate, so two passes yield
 * distinct wrapper objects over the same elements. New items go after the last existing sibling of
 * that name, which keeps the group contiguous; only the very first item is positioned by the
 * caller-supplied insert action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files
{
    /// <summary>
    /// The repeated child elements of one name seen as a collection of typed views; new items follow the last existing
    /// one, the first is placed by the insert action.
    /// </summary>
    public class XElementSequence<T> : ICollection<T> where T : ITypedXElement
    {
        private readonly XElement parent;
        private readonly XName name;
        private readonly Func<XElement, T> create;
        /// <summary>
        /// Called with the parent and the new element only when no element of this name exists yet;
        /// it decides where the first one sits among the other children.
        /// </summary>
        private readonly Action<XElement, XElement> insert;

        public XElementSequence(XElement parent, XName name, Func<XElement, T> create, Action<XElement, XElement> insert)
        {
            this.parent = parent;
            this.name = name;
            this.create = create;
            this.insert = insert;
        }

        public int Count => this.parent.Elements(this.name).Count();

        public bool IsReadOnly => false;

        public T Create()
        {
            var item = this.create(new XElement(this.name));
            this.Add(item);
            return item;
        }

        public void Add(T item)
        {
            // An item made by Create is already in place.
            if (item.Element.Parent == this.parent)
            {
                return;
            }

            // Appending after the last same-named sibling keeps the group together: with children
            // A, B1, B2, C a new B lands between B2 and C.
            var last = this.parent.Elements(this.name).LastOrDefault();
            if (last != null)
            {
                last.AddAfterSelf(item.Element);
            }
            else
            {
                this.insert(this.parent, item.Element);
            }
        }

        public void Clear() => this.parent.Elements(this.name).Remove();

        /// <summary>
        /// Matches by XElement identity, so a wrapper from a fresh enumeration is found because it
        /// wraps the same element object.
        /// </summary>
        public bool Contains(T item) => item != null && this.parent.Elements(this.name).Contains(item.Element);

        /// <summary>
        /// Copies a snapshot built by enumerating, so the array holds new wrappers.
        /// </summary>
        public void CopyTo(T[] array, int arrayIndex) => this.ToList().CopyTo(array, arrayIndex);

        public bool Remove(T item)
        {
            if (!this.Contains(item))
            {
                return false;
            }

            item.Element.Remove();
            return true;
        }

        public IEnumerator<T> GetEnumerator() => this.parent.Elements(this.name).Select(this.create).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
    }
}
