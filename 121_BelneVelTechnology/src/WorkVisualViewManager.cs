using Syritia.UIFramework;
using BelneVel.Common.ApplicationServices.ViewManager;
using BelneVel.Common.KfdXml.ParameterLists;
using System;
using System.Collections.Generic;
using System.Windows;

namespace BelneVel.Technology
{
    /// <summary>
    /// Serves a single view, "ParameterListView", to the host's view system. Every other view name
    /// is ignored, and most interface members here return empty, false or null.
    /// </summary>
    public class WorkVisualViewManager : IViewManager
    {
        private readonly IServiceProvider serviceProvider;
        private ParamListViewModel parameterList;
        private IUIFramework2 uiFramework2;

        /// <summary>
        /// A null provider is refused here, so the lazily resolved properties below can call it
        /// without a null check.
        /// </summary>
        public WorkVisualViewManager(IServiceProvider serviceProvider)
        {
            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }
            this.serviceProvider = serviceProvider;
        }

        // This event is not used in this implementation.
        public event EventHandler<DisplayEventArgs> DisplayEmpty;

        // This event is not used in this implementation.
        public event EventHandler<DisplayEventArgs> DisplaySelected;

        // This event is not used in this implementation.
        public event EventHandler<DisplayEventArgs> DisplaySelecting;

        public event EventHandler<ViewConnectionChangedEventArgs> ViewConnected;

        // This event is not used in this implementation.
        public event EventHandler<ViewConnectionChangedEventArgs> ViewDisconnecting;

        // This property is not used in this implementation.
        public Common.LogicalDisplays.ILogicalDisplayProvider MainDisplayProvider { get; set; }

        /// <summary>
        /// The match is ordinal and case-sensitive, so "parameterlistview" is not known.
        /// </summary>
        public bool IsViewKnown(string viewSystemName)
        {
            return string.Equals(viewSystemName, "ParameterListView", StringComparison.InvariantCulture);
        }

        /// <summary>
        /// Opening builds a new control on every call and places it in the UI framework context,
        /// then connects the view model. ViewConnected is raised only after both steps succeed.
        /// </summary>
        public void OpenView(string viewSystemName)
        {
            if (viewSystemName != "ParameterListView")
            {
                return;
            }

            try
            {
                // The control's Tag carries the InlineFormResources until the control loads, and
                // the load handler disposes it then.
                var tag = new InlineFormResources();
                var view = new ParamListControl
                {
                    DataContext = ParameterList.ParamList,
                };
                view.Tag = tag;
                view.Loaded += OnParamListControlLoaded;
                // The control is placed in the context before Connect is called. If Connect
                // throws, the control stays in the context and ViewConnected is not raised.
                UiFramework2.GetContext("ParameterListView").Value = view;

                // A null ParameterList throws here. That happens when the service is missing or is
                // not a ParamListViewModel.
                ParameterList.Connect();

                // The handler is copied to a local first, so a subscriber removed on another
                // thread cannot make the invoke hit null.
                var connectedHandler = ViewConnected;
                if (connectedHandler != null)
                {
                    connectedHandler(this, new ViewConnectionChangedEventArgs(viewSystemName, null, null));
                }
            }
            catch (Exception e)
            {
                // The exception is written to the console and then rethrown unchanged, so callers
                // still see the failure.
                Console.WriteLine(e);
                throw;
            }
        }

        public void OpenView(string viewSystemName, object connectionArgument)
        {
            // Not implemented in this implementation.
        }

        public void OpenView(string viewSystemName, object connectionArgument, object displayParameters)
        {
            // Not implemented in this implementation.
        }

        /// <summary>
        /// Closing clears the context before disconnecting. Disconnect runs only while the model is
        /// connected, so calling this twice is harmless.
        /// </summary>
        public void CloseView(string viewSystemName)
        {
            if (viewSystemName != "ParameterListView")
            {
                return;
            }
            UiFramework2.GetContext("ParameterListView").Value = null;

            if (ParameterList.IsConnected)
            {
                ParameterList.Disconnect();
            }
        }

        /// <summary>
        /// Forced close does the same as a normal close.
        /// </summary>
        public void ForceCloseView(string viewSystemName)
        {
            CloseView(viewSystemName);
        }

        // This method is not used in this implementation.
        public void ToggleView(string viewSystemName)
        {
            // Not implemented in this implementation.
        }

        // This method is not used in this implementation.
        public void ToggleView(string viewSystemName, object connectionArgument)
        {
            // Not implemented in this implementation.
        }

        // This method is not used in this implementation.
        public bool IsViewOpen(string viewSystemName)
        {
            return false;
        }

        // This method is not used in this implementation.
        public Common.ViewModel.IView GetOpenView(string viewSystemName)
        {
            return null;
        }

        // This method is not used in this implementation.
        public bool CanOpenView(string viewSystemName)
        {
            return false;
        }

        // This method is not used in this implementation.
        public bool CanCloseView(string viewSystemName)
        {
            return false;
        }

        // This method is not used in this implementation.
        public bool CanToggleView(string viewSystemName)
        {
            return false;
        }

        // This method is not used in this implementation.
        public void CloseAllViews(bool forceDisconnect)
        {
            // Not implemented in this implementation.
        }

        // This method is not used in this implementation.
        public DisplaySource GetDisplayForView(string viewSystemName)
        {
            return null;
        }

        // This method is not used in this implementation.
        public Common.LogicalDisplays.LogicalDisplay GetDisplay(DisplaySource source)
        {
            return null;
        }

        // This method is not used in this implementation.
        public Common.LogicalDisplays.LogicalDisplay GetOpenDisplay(string viewSystemName)
        {
            return null;
        }

        // This method is not used in this implementation.
        public Common.ViewModel.IView GetViewOnDisplay(DisplaySource source)
        {
            return null;
        }

        // This method is not used in this implementation.
        public string GetNameOfView(Common.ViewModel.IView view)
        {
            return null;
        }

        // This method is not used in this implementation.
        public string[] GetAssociatedViewNames(string viewModelName)
        {
            return new string[0];
        }

        // This method is not used in this implementation.
        public DisplayMapping[] GetDisplayMappings(string category)
        {
            return new DisplayMapping[0];
        }

        // This method is not used in this implementation.
        public Common.ApplicationServices.Commands.CommandCall[] GetAllViewCommands(string viewSystemName)
        {
            return new Common.ApplicationServices.Commands.CommandCall[0];
        }

        // This method is not used in this implementation.
        public Common.ApplicationServices.Commands.CommandCall GetViewCommand(string viewSystemName, string commandSystemName)
        {
            return null;
        }

        // This method is not used in this implementation.
        public IViewConfiguration GetViewConfiguration(string viewSystemName)
        {
            return null;
        }

        // This property is not used in this implementation.
        public IEnumerable<IViewConfiguration> ViewConfigurations { get; }

        /// <summary>
        /// Resolved once and cached. The "as" cast yields null when the service is absent or of
        /// another type, and that null is not cached, so the lookup repeats on the next access.
        /// </summary>
        public ParamListViewModel ParameterList
        {
            get
            {
                return parameterList ?? (parameterList = serviceProvider.GetService(typeof(IParameterList)) as ParamListViewModel);
            }
        }

        /// <summary>
        /// Cached in the same way as ParameterList, with the same retry while the result is null.
        /// </summary>
        public IUIFramework2 UiFramework2
        {
            get
            {
                return uiFramework2 ?? (uiFramework2 = serviceProvider.GetService(typeof(IUIFramework2)) as IUIFramework2);
            }
        }

        /// <summary>
        /// Runs once per control. The handler detaches itself first, so a later Loaded, such as
        /// after re-parenting, cannot dispose the tag a second time.
        /// </summary>
        private void OnParamListControlLoaded(object sender, RoutedEventArgs e)
        {
            var ctrl = (ParamListControl)sender;
            ctrl.Loaded -= OnParamListControlLoaded;
            var tag = (InlineFormResources)ctrl.Tag;
            tag.Dispose();
        }
    }
}
