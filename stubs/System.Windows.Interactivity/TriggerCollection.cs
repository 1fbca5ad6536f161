// Stand-in for the Blend SDK's System.Windows.Interactivity (not served as a package): only the members this code calls.
using System.Collections.Generic;
using System.Collections.Specialized;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// The triggers of one object: a trigger is attached to the owner when added and detached when removed.
    /// </summary>
    public sealed class TriggerCollection : FreezableCollection<TriggerBase>
    {
        private readonly DependencyObject owner;
        private readonly List<TriggerBase> attached = new List<TriggerBase>();

        internal TriggerCollection(DependencyObject owner)
        {
            this.owner = owner;
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        protected override Freezable CreateInstanceCore() => new TriggerCollection(null);

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (owner == null)
            {
                return;
            }

            foreach (var trigger in attached.ToArray())
            {
                if (!Contains(trigger))
                {
                    trigger.Detach();
                    attached.Remove(trigger);
                }
            }

            foreach (var trigger in this)
            {
                if (!attached.Contains(trigger))
                {
                    trigger.Attach(owner);
                    attached.Add(trigger);
                }
            }
        }
    }
}
