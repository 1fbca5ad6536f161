// Stand-in for the Blend SDK's System.Windows.Interactivity (not served as a package): only the members this code calls.
using System.Collections.Generic;
using System.Collections.Specialized;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// The behaviors of one object: a behavior is attached to the owner when added and detached when removed.
    /// </summary>
    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        private readonly DependencyObject owner;
        private readonly List<Behavior> attached = new List<Behavior>();

        internal BehaviorCollection(DependencyObject owner)
        {
            this.owner = owner;
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        protected override Freezable CreateInstanceCore() => new BehaviorCollection(null);

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (owner == null)
            {
                return;
            }

            foreach (var behavior in attached.ToArray())
            {
                if (!Contains(behavior))
                {
                    behavior.Detach();
                    attached.Remove(behavior);
                }
            }

            foreach (var behavior in this)
            {
                if (!attached.Contains(behavior))
                {
                    behavior.Attach(owner);
                    attached.Add(behavior);
                }
            }
        }
    }
}
