/*
 * Keeps workspace-level descriptions keyed by their Name and raises Changed after every add,
 * remove, replace or clear, passing the affected items. A base-class call that throws (for
 * example, adding a duplicate name) leaves the event unraised.
 */
using System;
using System.Collections.ObjectModel;
using Syritia.UIFramework;
using BelneVel.CoreUtil.Logging;
using BelneVel.BrisaLio.Controls;

namespace BelneVel.BrisaLio.Internal
{
    public class EngineeringLevelCollection : KeyedCollection<string, EngineeringLevelDescription>
    {
        #region Constructors

        /// <summary>
        /// A null comparer selects the default string comparer, so keys are case-sensitive. A
        /// threshold of 0 builds the key lookup dictionary on the first add.
        /// </summary>
        public EngineeringLevelCollection() : base(null, 0)
        {
        }

        #endregion

        #region Events

        /// <summary>
        ///     Raised when something changes inside collection.
        /// </summary>
        public event EventHandler<EngineeringLevelsChangedEventArgs> Changed;

        #endregion

        #region Methods

        protected override void ClearItems()
        {
            base.ClearItems();

            // Cleared carries no items, so listeners must rebuild from the collection itself.
            Changed?.Invoke(this, new EngineeringLevelsChangedEventArgs(ChangeType.Cleared, null, null));
        }

        /// <summary>
        ///     Gets key from item.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected override string GetKeyForItem(EngineeringLevelDescription item)
            => item.Name;

        protected override void InsertItem(int index, EngineeringLevelDescription item)
        {
            // The base call rejects a duplicate Name with an exception before the event fires.
            base.InsertItem(index, item);

            Changed?.Invoke(this,
                new EngineeringLevelsChangedEventArgs(ChangeType.Added, item, null));
        }

        protected override void RemoveItem(int index)
        {
            // Read before the base removal, because the index no longer refers to this item
            // afterwards.
            var removing = Items[index];

            base.RemoveItem(index);

            // Drops the link to the button, so a removed level no longer matches in code that only
            // acts on levels with a button.
            removing.button = null;

            Changed?.Invoke(this,
                new EngineeringLevelsChangedEventArgs(ChangeType.Removed, removing, null));
        }

        protected override void SetItem(int index, EngineeringLevelDescription item)
        {
            // Captured first so the event can report both the old item and its replacement.
            var removing = Items[index];

            base.SetItem(index, item);

            Changed?.Invoke(this,
                new EngineeringLevelsChangedEventArgs(ChangeType.Replaced, removing, item));
        }

        #endregion
    }
}
