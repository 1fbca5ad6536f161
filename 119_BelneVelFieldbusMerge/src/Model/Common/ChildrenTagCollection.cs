using System.Collections.Generic;

namespace BelneVel.FieldbusMerge.Model.Common
{
    /// <summary>
    /// Tag name collection, for the parametergroup.
    /// </summary>
    public class ChildrenTagCollection
    {
        /// <summary>
        /// Initializes an instance of the <see cref="ChildrenTagCollection"/> class.
        /// </summary>
        /// <param name="selection">Kind of selection</param>
        public ChildrenTagCollection(ChildrenTagCollectionSelection selection)
        {
            // Collection stays null until the first Add.
            Selection = selection;
        }

        /// <summary>
        /// Gets or sets tag collction if there are selected.
        /// </summary>
        public List<string> Collection { get; set; }

        /// <summary>
        /// Gets a value identifing wich parameters are chosen.
        /// </summary>
        public ChildrenTagCollectionSelection Selection { get; set; }

        /// <summary>
        /// Add a new element to the collection.
        /// </summary>
        /// <param name="item">an element in the collection.</param>
        public void Add(string item)
        {
            // Once the selection is All, added items are ignored because Contains already returns
            // true for every item.
            if (Selection == ChildrenTagCollectionSelection.All)
            {
                return;
            }

            if (Collection == null)
            {
                Collection = new List<string>();
            }

            Collection.Add(item);
            // Any non-All selection becomes Selection after the first Add.
            Selection = ChildrenTagCollectionSelection.Selection;
        }

        /// <summary>
        /// return true if the collection contains the item.
        /// </summary>
        /// <param name="item">item for searching.</param>
        /// <returns>when true then the item contains in the collection.</returns>
        public bool Contains(string item)
        {
            switch (Selection)
            {
                case ChildrenTagCollectionSelection.All:
                    return true;
                case ChildrenTagCollectionSelection.Selection:
                    return Collection != null && Collection.Contains(item);
                default:
                    // Any selection other than All and Selection contains nothing.
                    return false;
            }
        }
    }
}
