using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.Common.ViewModel
{
    /// <summary>
    /// Base of the WPF views: connected to its view model by the view manager (the view model becomes
    /// the DataContext), it attaches the <see cref="IRegisteredViewElement"/>s it contains.
    /// </summary>
    public class WPFViewBase : UserControl, IView, IDisposable
    {
        private readonly List<IRegisteredViewElement> registeredViewElements = new List<IRegisteredViewElement>();

        public IServiceProvider ServiceProvider { get; set; }

        public bool IsConnected { get; private set; }

        public IViewModel ConnectedViewModel { get; private set; }

        /// <summary>The system name the view manager connected the view under (null while not connected).</summary>
        public string ViewSystemName { get; private set; }

        /// <summary>The resources of the connected view model (null while the view is not connected).</summary>
        protected IResourceAccessor ViewModelResources
        {
            get { return (this.ConnectedViewModel as ViewModelBase)?.Resources; }
        }

        public virtual bool CanDisconnect
        {
            get { return true; }
        }

        /// <summary>True if the view contains an element that takes the keyboard focus.</summary>
        public bool HasFocusableElements
        {
            get { return FindFocusable(this); }
        }

        protected IEnumerable<IRegisteredViewElement> RegisteredViewElements
        {
            get { return this.registeredViewElements; }
        }

        public void Connect(IViewModel viewModel, string viewSystemName, object connectionArgument)
        {
            this.ConnectedViewModel = viewModel;
            this.ViewSystemName = viewSystemName;
            this.IsConnected = true;
            this.OnConnected(viewSystemName, connectionArgument);
            this.SetDataContext(viewModel);
        }

        public void Disconnect()
        {
            if (!this.IsConnected)
            {
                return;
            }
            this.OnDisconnecting();
            this.registeredViewElements.Clear();
            this.DataContext = null;
            this.ConnectedViewModel = null;
            this.ViewSystemName = null;
            this.IsConnected = false;
        }

        /// <summary>Closes the window the view is shown in.</summary>
        public void RequestClose()
        {
            Window.GetWindow(this)?.Close();
        }

        public object GetService(Type serviceType)
        {
            return this.ServiceProvider?.GetService(serviceType);
        }

        /// <summary>
        /// The screen area of a named region of the view (to place floating displays next to it).
        /// </summary>
        public virtual bool GetViewRegion(string regionId, out Rect region)
        {
            region = Rect.Empty;
            return false;
        }

        /// <summary>
        /// The area an element of the view covers: relative to the view, or on the screen. False (and an empty area)
        /// for an element that is not shown.
        /// </summary>
        protected bool TryGetElementBounds(FrameworkElement element, bool relativeToView, out Rect region)
        {
            region = Rect.Empty;
            if (element == null || !element.IsVisible || PresentationSource.FromVisual(element) == null)
            {
                return false;
            }

            var size = new Size(element.ActualWidth, element.ActualHeight);
            if (relativeToView)
            {
                region = new Rect(element.TranslatePoint(new Point(0, 0), this), size);
            }
            else
            {
                region = new Rect(element.PointToScreen(new Point(0, 0)), size);
            }

            return true;
        }

        /// <summary>
        /// Collects and attaches the registered view elements of the view.
        /// </summary>
        protected virtual void OnConnected(string viewSystemName, object connectionArgument)
        {
            this.registeredViewElements.Clear();
            this.CollectRegisteredElements(this);
            foreach (var element in this.registeredViewElements)
            {
                element.AttachView(this);
            }
        }

        protected virtual void OnDisconnecting()
        {
        }

        /// <summary>Releases what the view holds (e.g. its subscriptions to the view model).</summary>
        public void Dispose()
        {
            this.OnDisposing(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Called once by <see cref="Dispose"/>; derived views drop their subscriptions here.</summary>
        protected virtual void OnDisposing(bool disposing)
        {
        }

        /// <summary>
        /// Binds the view; called after <see cref="OnConnected"/>. By default the view model is the DataContext.
        /// </summary>
        /// <summary>Moves the keyboard focus to the view, so pending input in its elements is committed.</summary>
        public void SetFocus()
        {
            this.Focus();
        }

        protected virtual void SetDataContext(IViewModel viewModel)
        {
            this.DataContext = viewModel;
        }

        private static bool FindFocusable(DependencyObject parent)
        {
            foreach (var child in LogicalTreeHelper.GetChildren(parent))
            {
                if ((child is Control control && control.Focusable && control.IsTabStop)
                    || (child is DependencyObject d && FindFocusable(d)))
                {
                    return true;
                }
            }
            return false;
        }

        private void CollectRegisteredElements(DependencyObject parent)
        {
            foreach (var child in LogicalTreeHelper.GetChildren(parent))
            {
                if (child is IRegisteredViewElement registered && !this.registeredViewElements.Contains(registered))
                {
                    this.registeredViewElements.Add(registered);
                }
                if (child is DependencyObject d)
                {
                    this.CollectRegisteredElements(d);
                }
            }
        }
    }
}
