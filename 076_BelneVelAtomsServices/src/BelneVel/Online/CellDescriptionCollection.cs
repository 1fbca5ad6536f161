using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BelneVel.Online
{
    /// <summary>
    /// Keyed by Id, which must be unique and must not be null.
    /// </summary>
    public class CellDescriptionCollection : KeyedCollection<string, CellDescription>
    {
        /// <summary>
        /// Adds the range of values specified by "items" into this list.
        /// </summary>
        /// <param name="items">A collection of items each of which 
        /// will be added to the end of this collection. null is
        /// invalid.</param>
        public void AddRange(ICollection<CellDescription> items)
        {
            if (items == null)
                throw new ArgumentNullException("items");

            // A duplicate Id throws ArgumentException partway through, and the items already added
            // remain.
            foreach (var item in items)
                Add(item);
        }

        /// <summary>
        /// The Id is read once, at the moment of insertion. Changing an item's Id afterwards does
        /// not re-key it.
        /// </summary>
        protected override string GetKeyForItem(CellDescription item)
        {
            return item.Id;
        }
    }
}
