/*
 * Read-only list wrapper that relays property changes of its items as a single collection-level
 * ItemPropertyChanged event. The constructor subscribes to each item that implements
 * INotifyPropertyChanged, and Dispose removes those subscriptions so the items stop holding
 * references to the collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;

namespace BelneVel.SafetyConfig.ViewModel.Model
{
    public class NotifyingReadOnlyCollection<T> : ReadOnlyCollection<T>, IDisposable
    {
        public event EventHandler ItemPropertyChanged;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Intentionally done: Base checks the argument for not being null")]
        public NotifyingReadOnlyCollection(IList<T> list)
            : base(list)
        {
            // Only items present at construction are subscribed; items added to the wrapped list
            // afterwards raise nothing through this collection.
            foreach (var item in list)
            {
                RegisterNotification(item);
            }
        }

        /// <summary>
        /// The finalizer passes false, which detaches nothing; subscriptions are removed only by an
        /// explicit Dispose call.
        /// </summary>
        ~NotifyingReadOnlyCollection()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "disposing", Justification = "Standard Dispose pattern")]
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var item in Items)
                {
                    UnregisterNotification(item);
                }
            }
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The sender is the changed item, but the property name carried in e is dropped, so
            // handlers receive plain empty EventArgs.
            ItemPropertyChanged?.Invoke(sender, new EventArgs());
        }

        private void RegisterNotification(object element)
        {
            if (element is INotifyPropertyChanged notify)
            {
                notify.PropertyChanged += OnItemPropertyChanged;
            }
        }

        private void UnregisterNotification(object element)
        {
            if (element is INotifyPropertyChanged notify)
            {
                notify.PropertyChanged -= OnItemPropertyChanged;
            }
        }
    }
}
