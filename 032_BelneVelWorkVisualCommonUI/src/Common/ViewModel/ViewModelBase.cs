/*
 * Base class for diagram view models. Each model keeps its parent. Root follows Parent up to the
 * model that has none. Resources falls back along the same chain when none is set locally. Dispose
 * only forwards to OnDispose for subclasses.
 */
using System;
using System.ComponentModel;
using BelneVel.Common.ResourceAccess;
using BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel;

namespace BelneVel.WorkVisualCommonUI.Common.ViewModel
{
    /// <summary>
    /// Base of the diagram view models: parent chain, shared resources and change notification.
    /// </summary>
    public abstract class ViewModelBase : IViewModel, INotifyPropertyChanged, IDisposable
    {
        private IIndexedResourceAccessor resources;

        protected ViewModelBase(IViewModel parent)
        {
            Parent = parent;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IView View { get; set; }

        public IViewModel Parent { get; private set; }

        public IViewModel Root
        {
            // Recursion ends at the first model whose Parent is null, and that model is its own
            // Root.
            get { return Parent == null ? this : Parent.Root; }
        }

        public IIndexedResourceAccessor Resources
        {
            // A locally set accessor wins. Otherwise the nearest ancestor's value is used, and the
            // result is null when no model in the chain has one.
            get { return resources ?? (Parent != null ? Parent.Resources : null); }
            set { resources = value; }
        }

        public void Dispose()
        {
            OnDispose();
        }

        public void FirePropertyChanged(string propertyName)
        {
            // The handler is copied to a local, so a subscriber removed between the null check and
            // the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected virtual void OnDispose()
        {
        }
    }
}
