/*
 * Tracks which items of a freezable collection have been reported to the derived class, using a
 * snapshot list. After any collection change, a reset included, the snapshot is compared with the
 * contents. Items that left get ItemRemoved first, then new items get ItemAdded. Attaching binds
 * the collection to one owner at a time.
 */
namespace LanviTix.Properties.Behaviors
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// A collection of attachable items owned by one object: items are attached to the owner when
    /// added (<see cref="ItemAdded"/>) and detached when removed (<see cref="ItemRemoved"/>).
    /// </summary>
    internal abstract class AttachableCollection<T> : FreezableCollection<T>, IAttachedObject
        where T : DependencyObject, IAttachedObject
    {
        /// <summary>
        /// Holds the items already reported through ItemAdded. Example: adding the same item twice
        /// reports it once, and removing one copy reports nothing while the other copy stays.
        /// </summary>
        private readonly List<T> snapshot = new List<T>();

        private DependencyObject associatedObject;

        internal AttachableCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += this.OnCollectionChanged;
        }

        DependencyObject IAttachedObject.AssociatedObject => this.AssociatedObject;

        protected DependencyObject AssociatedObject
        {
            get
            {
                this.ReadPreamble();
                return this.associatedObject;
            }
        }

        /// <summary>
        /// Attaching again to the same object, or to null while unattached, returns without calling
        /// OnAttached.
        /// </summary>
        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == this.associatedObject)
            {
                return;
            }

            if (this.associatedObject != null)
            {
                throw new InvalidOperationException("The collection is already attached to another object.");
            }

            // Freezable's write preamble checks write access, and the postscript raises Changed
            // after the field is updated.
            this.WritePreamble();
            this.associatedObject = dependencyObject;
            this.WritePostscript();
            this.OnAttached();
        }

        public void Detach()
        {
            this.OnDetaching();
            this.WritePreamble();
            this.associatedObject = null;
            this.WritePostscript();
        }

        protected abstract void OnAttached();

        protected abstract void OnDetaching();

        internal abstract void ItemAdded(T item);

        internal abstract void ItemRemoved(T item);

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // ToList fixes each difference before the loop changes snapshot.
            foreach (T removed in this.snapshot.Except(this).ToList())
            {
                this.snapshot.Remove(removed);
                this.ItemRemoved(removed);
            }

            foreach (T added in this.Except(this.snapshot).ToList())
            {
                this.snapshot.Add(added);
                this.ItemAdded(added);
            }
        }
    }
}
