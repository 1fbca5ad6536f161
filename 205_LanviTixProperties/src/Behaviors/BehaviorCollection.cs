/*
 * Keeps every held behavior attached to the object this collection is attached to, attaching items
 * when they are added and detaching them when they are removed.
 */
namespace LanviTix.Properties.Behaviors
{
    using System.Windows;

    internal sealed class BehaviorCollection : AttachableCollection<Behavior>
    {
        protected override void OnAttached()
        {
            foreach (Behavior behavior in this)
            {
                behavior.Attach(AssociatedObject);
            }
        }

        protected override void OnDetaching()
        {
            foreach (Behavior behavior in this)
            {
                behavior.Detach();
            }
        }

        /// <summary>
        /// Freezable cloning needs a fresh instance of this type.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BehaviorCollection();
        }

        internal override void ItemAdded(Behavior item)
        {
            // Items added before the collection is attached wait for OnAttached.
            if (AssociatedObject != null)
            {
                item.Attach(AssociatedObject);
            }
        }

        internal override void ItemRemoved(Behavior item)
        {
            // Items that were never attached are skipped rather than detached.
            if (((IAttachedObject)item).AssociatedObject != null)
            {
                item.Detach();
            }
        }
    }
}
