/*
 * Implements IList over a private list while enforcing that no two items share a runtime type, so
 * a collection holds at most one node of each concrete kind. Add, Insert and the indexer setter
 * check the type before changing the list; the other members delegate directly. Two internal
 * properties give short text for the debugger display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using BelneVel.CoreUtil.ExtensionMethods;
using System.Linq;

namespace BelneVel.AtomsServices.OptionHandling.DependencyNode.Data
{
    [DebuggerDisplay("Count = {Count} | Platform = {GetPlatformDependencyDescription} | Option = {GetOptionDependencyDescription}")]
    public class UniqueDependencyNodeDataCollection : IList<DependencyNodeData>
    {
        private readonly List<DependencyNodeData> internalList;

        /// <summary>
        /// Each child goes through Add, so passing two nodes of the same type throws before the
        /// object is complete; with no arguments the collection starts empty.
        /// </summary>
        public UniqueDependencyNodeDataCollection(params DependencyNodeData[] children)
        {
            this.internalList = new List<DependencyNodeData>();

            foreach (var child in children)
            {
                this.Add(child);
            }
        }

        /// <summary>
        /// The check compares exact runtime types, not Equals: an option node for "B" is refused
        /// when one for "A" exists, and a subclass of a node type counts as a different type.
        /// </summary>
        public void Add(DependencyNodeData item)
        {
            var newItemType = item.GetType();

            if (this.internalList.Any(internItem => newItemType == internItem.GetType()))
            {
                throw new InvalidOperationException("Item of type '{0}' is already contained in the collection, remove it first.".FormatInvariant(item.GetType()));
            }

            this.internalList.Add(item);
        }

        public void Clear()
        {
            this.internalList.Clear();
        }

        /// <summary>
        /// Contains, IndexOf and Remove go through the node types' IEquatable Equals, so they match
        /// by value rather than by reference.
        /// </summary>
        public bool Contains(DependencyNodeData item)
        {
            return this.internalList.Contains(item);
        }

        public void CopyTo(DependencyNodeData[] array, int arrayIndex)
        {
            this.internalList.CopyTo(array, arrayIndex);
        }

        public bool Remove(DependencyNodeData item)
        {
            return this.internalList.Remove(item);
        }

        public int Count => this.internalList.Count;

        public bool IsReadOnly => false;

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<DependencyNodeData> GetEnumerator()
        {
            return this.internalList.GetEnumerator();
        }

        public int IndexOf(DependencyNodeData item)
        {
            return this.internalList.IndexOf(item);
        }

        /// <summary>
        /// Applies the same one-per-type rule as Add before inserting; range checking of index is
        /// left to the underlying list.
        /// </summary>
        public void Insert(int index, DependencyNodeData item)
        {
            var newItemType = item.GetType();

            if (this.internalList.Any(internItem => newItemType == internItem.GetType()))
            {
                throw new InvalidOperationException("Item of type '{0}' is already contained in the collection, remove it first.".FormatInvariant(item.GetType()));
            }

            this.internalList.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            this.internalList.RemoveAt(index);
        }

        public DependencyNodeData this[int index]
        {
            get => this.internalList[index];

            // Replacement is allowed only with an item of the same runtime type, which keeps the
            // one-per-type rule without a scan; reading the existing item first means an invalid
            // index throws from the list before the type check.
            set
            {
                var existingItemType = this.internalList[index].GetType();
                var newItemType = value.GetType();

                if (existingItemType != newItemType)
                {
                    throw new InvalidOperationException("Cannot change item type at index {0} from '{1}' into '{2}'.".FormatInvariant(index, existingItemType, newItemType));
                }

                this.internalList[index] = value;
            }
        }

        internal string GetOptionDependencyDescription
        {
            get
            {
                var optionDependencyNodeData = this.internalList.OfType<OptionDependencyNodeData>().FirstOrDefault();

                if (optionDependencyNodeData != null)
                {
                    return optionDependencyNodeData.Option;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Joins controller type and version with a space, so a null version leaves a trailing
        /// space; returns empty when no platform node exists.
        /// </summary>
        internal string GetPlatformDependencyDescription
        {
            get
            {
                var platformDependencyNodeData = this.internalList.OfType<PlatformDependencyNodeData>().FirstOrDefault();

                if (platformDependencyNodeData != null)
                {
                    return $"{platformDependencyNodeData.ControllerType} {platformDependencyNodeData.Version}";
                }

                return string.Empty;
            }
        }
    }
}
