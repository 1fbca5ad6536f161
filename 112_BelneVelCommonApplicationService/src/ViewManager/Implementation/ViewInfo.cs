/*
 * Manages one view for a ViewManagerImpl owner. OpenView creates the view object from the
 * configured type name if none exists, puts it into a LogicalDisplay, connects it to its view
 * model, opens a temporary display and notifies the owner. CloseView reverses these steps
 * according to CloseOptions flags: it either only asks the view to close itself, or it empties the
 * display, disconnects and disposes the view, and closes a non-permanent display. Captions are
 * resolved through the owner's resources.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using BelneVel.CoreUtil;
using BelneVel.Common.Attributes;
using BelneVel.Common.LogicalDisplays;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.ViewModel;
using System.Reflection;

namespace BelneVel.Common.ApplicationServices.ViewManager.Implementation
{
    internal class ViewInfo
    {
        /// <summary>
        /// Automation ID pattern filled with ViewSystemName, so "Orders" gives "Views.Orders".
        /// </summary>
        private const String formatAutomationId = "Views.{0}";

        #region object model

        private ViewManagerImpl owner;

        private ViewConfig configuration;

        private IViewModel viewModel;

        private IView view;

        private LogicalDisplay display;

        /// <summary>
        /// The view itself is not created here; it is built on the first OpenView.
        /// </summary>
        internal ViewInfo(ViewManagerImpl owner, ViewConfig configuration, IViewModel viewModel)
        {
            this.owner = owner;
            this.configuration = configuration;
            this.viewModel = viewModel;
        }
        #endregion

        #region utility methods
        /// <summary>
        /// An existing view instance is reused, so reopening after a close without Disconnect keeps
        /// the same view object and its connection.
        /// </summary>
        internal void OpenView(LogicalDisplay display, Object connectionArgument, object displayParameters)
        {
            this.display = display; // Store this in view info regardless of state of view instance, because we need to dispose the display when view instance is destroyed.

            if (view == null)
            {
                CreateView();
            }

            // The cast holds because the static CreateView rejects types that do not derive from
            // UIElement.
            var viewElement = (UIElement)view;

            // Connect with UI
            display.Content = viewElement; // Set the content

            if (display.HasCaption)
            {
                // Set Caption of display and name of view element (should be the same)
                String name = ResolveString(configuration.Caption);
                display.Caption = name;
                // Guards the automation name against a null resolved caption.
                AutomationProperties.SetName(viewElement, name ?? String.Empty);
            }

            // CloseView resets this to an empty string.
            display.ContentID = configuration.ViewSystemName;

            // Connect logical view with view model
            Boolean isConnectedViewModel = false;
            // Connects only once; an already connected view keeps its original model and argument,
            // and the owner is not notified again.
            if (!view.IsConnected)
            {
                // A caller-supplied argument overrides the configured default.
                var argument = connectionArgument ?? configuration.ConnectionArgument;
                view.Connect(viewModel, configuration.ViewSystemName, argument);
                isConnectedViewModel = true;
            }

            // Make visible
            viewElement.Visibility = Visibility.Visible;

            // Open a temporary display
            if (!display.IsPermanent && !display.IsOpen)
            {
                // Permanent displays are never opened here; only a temporary display that is not
                // yet open gets displayParameters.
                display.Open(displayParameters);
            }

            if (isConnectedViewModel)
            {
                // The owner is notified last, after content, caption and visibility are in place.
                owner.OnViewConnected(this);
            }
        }

        internal void SelectDisplay()
        {
            // The owner is told before and after the display's Select. The display is set only
            // after OpenView has run.
            owner.OnDisplaySelecting(this);
            display.Select();
            owner.OnDisplaySelected(this);
        }

        /// <summary>
        /// If RequestCloseView is set, only the view's own RequestClose runs and the Disconnect and
        /// CloseDisplay flags are ignored. Otherwise the display is emptied first, then the view is
        /// torn down, then the display is closed.
        /// </summary>
        internal void CloseView(CloseOptions options)
        {
            if ((options & CloseOptions.RequestCloseView) != 0)
            {
                if (view != null)
                {
                    view.RequestClose();
                }
            }
            else
            {
                if (display != null)
                {
                    display.Content = null;
                    display.ContentID = String.Empty;
                    if (display.HasCaption)
                    {
                        display.Caption = String.Empty;
                    }
                }

                // Without Disconnect the view stays alive and connected, and a later OpenView
                // reuses it.
                if (view != null && (options & CloseOptions.Disconnect) != 0)
                {
                    if (view.IsConnected)
                    {
                        // The owner hears of the disconnect while the view is still connected.
                        owner.OnViewDisconnecting(this);

                        view.Disconnect();
                    }

                    var element = (DependencyObject)view;
                    // Clears the automation ID and name set by CreateView and OpenView.
                    element.ClearValue(AutomationProperties.AutomationIdProperty);
                    element.ClearValue(AutomationProperties.NameProperty);

                    if (view is IDisposable)
                    {
                        ((IDisposable)view).Dispose();
                    }
                    // Dropping the reference makes the next OpenView build a new view.
                    view = null;
                }

                if (display != null && (options & CloseOptions.CloseDisplay) != 0)
                {
                    if (!display.IsPermanent)
                    {
                        // Content was cleared above, so the display is closed only if it is still
                        // open and empty. The reference is then cleared, so SelectDisplay needs
                        // another OpenView first.
                        if (display.IsOpen && display.Content == null)
                        {
                            display.Close();
                            display = null;
                        }
                    }
                }
            }
        }

        internal ViewConfig Configuration
        {
            get { return configuration; }
        }

        internal Boolean IsViewConnected
        {
            get { return view != null && view.IsConnected; }
        }

        internal IView View
        {
            get { return view; }
        }

        internal LogicalDisplay Display
        {
            get { return display; }
        }

        internal IViewModel ViewModel
        {
            get { return viewModel; }
        }

        /// <summary>
        /// Checks in a fixed order, each failure throwing InvalidOperationException: the type
        /// loads, it has a public parameterless constructor, the instance is a UIElement and an
        /// IView, and it has at least one ViewModelTypeAttribute, inherited ones included, whose
        /// type is assignable from viewModelType. For example, an attribute naming a base model
        /// type matches any subclass.
        /// </summary>
        internal static IView CreateView(String viewTypeName, Type viewModelType)
        {
            Type viewType = null;

            // View type
            try
            {
                viewType = Type.GetType(viewTypeName, throwOnError: true);
            }
            catch (Exception e)
            {
                // Load failures are wrapped so the message names the configured type string.
                throw new InvalidOperationException(String.Format("Cannot access view type \"{0}\"!", viewTypeName), e);
            }

            // Constructor
            ConstructorInfo constructor = viewType.GetConstructor(Type.EmptyTypes);

            if (constructor == null)
            {
                throw new InvalidOperationException(String.Format("View type \"{0}\" does not have a public default constructor.", viewType.Name));
            }

            // derived from UIElement
            Object viewObject = constructor.Invoke(new Object[] { });

            if (!(viewObject is UIElement))
            {
                throw new InvalidOperationException(String.Format("View type \"{0}\" does not derive from UIElement.", viewType.Name));
            }

            // implements IView interface
            IView viewControl = viewObject as IView;

            if (viewControl == null)
            {
                throw new InvalidOperationException(String.Format("View type \"{0}\" does not implement IView.", viewType.Name));
            }

            // declare supported model types by using ViewModelTypeAttribute
            ViewModelTypeAttribute[] viewModelTypeAttributes = (ViewModelTypeAttribute[])viewType.GetCustomAttributes(typeof(ViewModelTypeAttribute), inherit: true);

            if (viewModelTypeAttributes.Length == 0)
            {
                throw new InvalidOperationException(String.Format(
                    "The view class \"{0}\" requires to have a \"ViewModelType\" attribute to specify the type of the ViewModel it was designed for.", viewControl.GetType().FullName));
            }

            // matching view model types
            Boolean isMatching = false;

            // The loop stops at the first matching attribute.
            for (Int32 i = 0; !isMatching && i < viewModelTypeAttributes.Length; i++)
            {
                if (viewModelTypeAttributes[i].ViewModelType.IsAssignableFrom(viewModelType))
                {
                    isMatching = true;
                }
            }

            if (!isMatching)
            {
                throw new InvalidOperationException(String.Format(
                    "The view class \"{0}\" is not designed to visualize a ViewModel of type \"{1}\".", viewControl.GetType().FullName, viewModelType.FullName));
            }

            return viewControl;
        }

        #endregion
        #region view management
        internal void UpdateViewCaption()
        {
            // Refreshes only for a connected view in a captioned display with a non-empty caption
            // key; otherwise the caption is left unchanged.
            if (IsViewConnected && display.HasCaption && !String.IsNullOrEmpty(configuration.Caption))
            {
                display.Caption = this.ResolveString(configuration.Caption);
            }
        }
        #endregion

        /// <summary>
        /// Called by OpenView only when no view exists. ServiceProvider is set here, before Connect
        /// runs.
        /// </summary>
        private void CreateView()
        {
            // create an instance
            view = CreateView(configuration.ViewTypeName, viewModel.GetType());

            // Inject the framework	
            view.ServiceProvider = owner.ComponentFramework;
            
            // Assign an identifier (e.g. for UI tests)
            var automationId = String.Format(formatAutomationId, configuration.ViewSystemName);
            // The cast holds because every view has already been checked to be a UIElement, which
            // is a DependencyObject.
            AutomationProperties.SetAutomationId((DependencyObject)view, automationId);
        }

        private String ResolveString(String key)
        {
            // A null or empty key returns an empty string without querying resources.
            if (String.IsNullOrEmpty(key))
            {
                return String.Empty;
            }

            // This ViewInfo is passed along with the key.
            return owner.Resources.GetString(this, key);
        }
    }
}
