/*
 * Keeps each behavior in the collection attached to the owner object. Every collection change
 * compares the items with a private list of attached behaviors, detaching those that left and then
 * attaching those that arrived. A collection made without an owner, including a copy made through
 * CreateInstanceCore, never attaches anything.
 */
namespace BelneVel.CoreUtil.Windows.Interactivity.Behavior
{
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// The behaviors of one object: a behavior is attached to the owner when added and detached
    /// when removed.
    /// </summary>
    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        private readonly DependencyObject owner;

        /// <summary>
        /// Mirrors what has actually been attached, so any kind of change, a reset included, is
        /// handled by comparing the two lists rather than by reading the event arguments.
        /// </summary>
        private readonly List<Behavior> attached = new List<Behavior>();

        public BehaviorCollection()
            : this(null)
        {
        }

        internal BehaviorCollection(DependencyObject owner)
        {
            this.owner = owner;
            ((INotifyCollectionChanged)this).CollectionChanged += this.OnCollectionChanged;
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BehaviorCollection();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.owner == null)
            {
                return;
            }

            // ToList takes a snapshot because the loop changes the list that Except reads lazily.
            // Except also drops duplicates, so a behavior added twice is attached once.
            foreach (var behavior in this.attached.Except(this).ToList())
            {
                this.attached.Remove(behavior);
                behavior.Detach();
            }

            foreach (var behavior in this.Except(this.attached).ToList())
            {
                this.attached.Add(behavior);
                behavior.Attach(this.owner);
            }
        }
    }
}
