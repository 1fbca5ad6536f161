using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using BelneVel.Common.Attributes;
using BelneVel.Common.ResourceAccess;
using Syritia.Components;

namespace BelneVel.Common.ViewModel
{
    /// <summary>
    /// Base of the view models: a component of the framework that views connect to. Resources come
    /// from <see cref="CreateResourceAccessor"/> (by default the KXR module named after the view model),
    /// else from the parent view model. Change notifications include the dependent properties
    /// (<see cref="PropertyDependsOnAttribute"/> in classes marked with <see cref="UsesAutoNotifyAttribute"/>)
    /// and are raised on the UI thread once a notifier exists (<see cref="GetNotifier"/>).
    /// </summary>
    public abstract class ViewModelBase : SyritiaComponent, IViewModel, INotifyPropertyChanged
    {
        private readonly string viewModelName;
        private IIndexedResourceAccessor resources;
        private object notifier; // a DispatcherObject; typed object so that the class loads without WPF

        /// <summary>The view model is named after its type.</summary>
        protected ViewModelBase()
        {
            this.viewModelName = this.GetType().Name;
        }

        /// <param name="viewModelName">Name of the view model; also the KXR module of its texts.</param>
        protected ViewModelBase(string viewModelName)
        {
            this.viewModelName = viewModelName;
        }

        protected ViewModelBase(IViewModel parent)
        {
            this.Parent = parent;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IViewModel Parent { get; }

        public bool IsConnected { get; private set; }

        /// <summary>
        /// The resources of this view model: an own accessor (set or created), else the parent's.
        /// </summary>
        public IIndexedResourceAccessor Resources
        {
            get
            {
                if (this.resources == null)
                {
                    this.resources = this.CreateResourceAccessor();
                }
                return this.resources ?? (this.Parent as ViewModelBase)?.Resources;
            }
            set
            {
                this.resources = value;
            }
        }

        public void Connect()
        {
            if (!this.IsConnected)
            {
                this.IsConnected = true;
                this.OnConnected();
            }
        }

        public void Disconnect()
        {
            if (this.IsConnected)
            {
                this.OnDisconnecting();
                this.IsConnected = false;
            }
        }

        public void FirePropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.RaisePropertyChanged(propertyName);
        }

        public void FirePropertyChanged(string propertyName, params string[] morePropertyNames)
        {
            this.RaisePropertyChanged(propertyName);
            foreach (var name in morePropertyNames)
            {
                this.RaisePropertyChanged(name);
            }
        }

        public void FirePropertyChanged<TProperty>(Expression<Func<TProperty>> property)
        {
            this.RaisePropertyChanged(PropertyChangedNotifier.GetPropertyName(property));
        }

        /// <summary>
        /// The resource accessor of this view model; null leaves it to the parent.
        /// </summary>
        protected virtual IIndexedResourceAccessor CreateResourceAccessor()
        {
            return this.viewModelName == null ? null : new FrameworkResourceAccessor(this, this.viewModelName);
        }

        /// <summary>
        /// The object bound to the UI dispatcher that change notifications are raised on.
        /// </summary>
        /// <param name="create">Create it on the calling thread if there is none yet; otherwise null is returned then.</param>
        protected DispatcherObject GetNotifier(bool create)
        {
            if (this.notifier == null && create)
            {
                this.notifier = new Notifier();
            }
            return (DispatcherObject)this.notifier;
        }

        protected virtual void OnConnected()
        {
        }

        protected virtual void OnDisconnecting()
        {
        }

        protected virtual void OnActivate()
        {
        }

        protected virtual void OnSaved()
        {
        }

        protected virtual void OnDispose()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Disconnect();
                this.OnDispose();
                (this.resources as IDisposable)?.Dispose();
            }
            base.Dispose(disposing);
        }

        private void RaisePropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler == null)
            {
                return;
            }

            if (this.notifier != null)
            {
                var dispatcher = ((DispatcherObject)this.notifier).Dispatcher;
                if (!dispatcher.CheckAccess())
                {
                    dispatcher.BeginInvoke(new Action<string>(this.RaisePropertyChanged), propertyName);
                    return;
                }
            }

            foreach (var name in PropertyDependencies.WithDependents(this.GetType(), propertyName))
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        private sealed class Notifier : DispatcherObject
        {
        }
    }
}
