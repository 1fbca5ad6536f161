using BelneVel.Common.ResourceAccess;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;

namespace BelneVel.KrcOnline.ViewModel
{
    /// <summary>
    /// Parent links form a chain. Root, Resources and View fall back along it when a node has no
    /// value of its own.
    /// </summary>
    public abstract class ViewModelBase : IViewModel, INotifyPropertyChanged, IDisposable
    {
        static readonly IIndexedResourceAccessor emptyResources = new EmptyResourceAccessor();

        IIndexedResourceAccessor resources;
        IView view;

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ViewModelBase class.
        /// </summary>
        protected ViewModelBase(IViewModel parent)
        {
            this.Parent = parent;
        }

        #endregion // Constructor

        /// <summary>
        /// Gets the parent
        /// </summary>
        public IViewModel Parent
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns the user-friendly name of this object.
        /// Child classes can set this property to a new value,
        /// or override it to determine the value on-demand.
        /// </summary>
        public virtual string DisplayName
        {
            get;
            protected set;
        }

        /// <summary>
        /// Recurses through parents, so they must not form a cycle. A node without a parent is its
        /// own root.
        /// </summary>
        public IViewModel Root
        {
            get
            {
                if (this.Parent != null)
                {
                    return Parent.Root;
                }
                return this;
            }
        }

        /// <summary>
        /// Gets the resources for this ViewModel
        /// </summary>
        public IIndexedResourceAccessor Resources
        {
            // An own accessor wins, then the parent's, and at the root the shared empty accessor.
            // Assigning null restores the inherited one.
            get { return this.resources ?? (this.Parent == null ? emptyResources : this.Parent.Resources); }
            set { resources = value; }
        }

        #region Debugging Aides

        /// <summary>
        /// Warns the developer if this object does not have
        /// a public property with the specified name. Calls to this
        /// method are removed in a Release build.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
                else
                    Debug.Fail(msg);
            }
        }

        /// <summary>
        /// The setter is private, so only an override can make this true. Otherwise a bad name only
        /// triggers Debug.Fail.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName
        {
            get;
            private set;
        }

        #endregion // Debugging Aides

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The name must match a public property as TypeDescriptor reports it.
            this.VerifyPropertyName(propertyName);

            if (this.PropertyChanged != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                this.PropertyChanged(this, e);
            }
        }

        #endregion // INotifyPropertyChanged Members

        #region IDisposable Members

        /// <summary>
        /// Each call forwards to OnDispose again; nothing records that disposal already happened.
        /// </summary>
        public void Dispose()
        {
            this.OnDispose();
        }

        protected virtual void OnDispose()
        {
        }

        #endregion

        /// <summary>
        /// Gets the view to this <see cref="ViewModelBase"/>
        /// </summary>
        public IView View
        {
            // Same fallback as Resources, except that at the root the result is null.
            get { return this.view ?? (this.Parent == null ? null : this.Parent.View); }
            set { this.view = value; }
        }

        /// <summary>
        /// A empty resources accessor
        /// Used, when there is no resource accessor above this ViewModel.
        /// Errors should never throw exceptions, returned values should be obviously wrong 
        /// </summary>
        public class EmptyResourceAccessor : IIndexedResourceAccessor
        {
            /// <summary>
            /// A missing string comes back as the key behind '#': "LabelName" gives "#LabelName",
            /// so gaps show up in the UI.
            /// </summary>
            static readonly IndexedAccess<string> str = new IndexedAccess<string>(k => string.Concat("#", k));
            static readonly IndexedAccess<object> obj = new IndexedAccess<object>(k => null);

            public string GetString(object requester, string key, params object[] args)
            {
                // The requester and format arguments are ignored.
                return str[key];
            }

            public object GetObject(object requester, string key)
            {
                return obj[key];
            }

            public IndexedAccess<string> Strings
            {
                get { return str; }
            }

            public IndexedAccess<object> Objects
            {
                get { return obj; }
            }
        }
    }
}
