using System;
using System.Collections.Generic;

namespace BelneVel.VWCodeGenerator.IlfFactory
{
    /// <summary>
    /// The items of a list field, in display order; items are found by their display text.
    /// </summary>
    public class ListFieldItemCollection : List<ListFieldItem>, ICloneable
    {
        /// <summary>
        /// True when an item shows the given text.
        /// </summary>
        public bool Contains(string value)
        {
            return this.GetListFieldItem(value) != null;
        }

        /// <summary>
        /// The first item that shows the given text, or null.
        /// </summary>
        public ListFieldItem GetListFieldItem(string value)
        {
            return this.Find(item => item.Value == value);
        }

        /// <summary>
        /// A copy holding copies of the items.
        /// </summary>
        public object Clone()
        {
            var copy = new ListFieldItemCollection();
            foreach (ListFieldItem item in this)
            {
                copy.Add((ListFieldItem)item.Clone());
            }
            return copy;
        }
    }
}
