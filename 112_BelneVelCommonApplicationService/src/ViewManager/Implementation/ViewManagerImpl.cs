namespace BelneVel.Common.ApplicationServices.ViewManager.Implementation
{
    using BelneVel.Common.ViewModel;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows.Threading;
    using Syritia.Components;
    using Syritia.Components.Design;
    using BelneVel.Common.ApplicationServices.Base.Implementation;
    using BelneVel.Common.ApplicationServices.Configuration;
    using BelneVel.Common.ApplicationServices.Dialogs;
    using BelneVel.Common.ApplicationServices.Commands;
    using BelneVel.Common.LogicalDisplays;
    using BelneVel.Common.ResourceAccess;
    using BelneVel.Common.Startup;
    using BelneVel.Common.Tracing;
    using System.Windows;

    /// <summary>
    /// Implementation of the IViewManager interface.
    /// </summary>
    /// <remarks>This class handles all views which are configured
    /// in the application's configuration file.</remarks>
    /// <threadsafe class="false" />
    [SyritiaComponentService(typeof(IViewManager))]
    public class ViewManagerImpl : ResourceAwareComponent, IViewManager, IStartupCheckable, IHasStartupAction
    {
        #region DATA

        /// <summary>
        /// Source for logging, tracing and generating debug information.
        /// </summary>
        private PrettyTraceSource trace = TraceSourceFactory.GetSource(PredefinedTraceSource.ApplicationServices);

        /// <summary>
        /// This Hash-Table has an entry for each opened view containing the Infos about that View.
        /// </summary>
        private Dictionary<string, ViewInfo> viewInfos = new Dictionary<string, ViewInfo>();

        /// <summary>
        /// This Hash-Table has an entry for each display which is used by a view.
        /// </summary>
        private Dictionary<LogicalDisplay, string> displayUsers = new Dictionary<LogicalDisplay, string>();

        /// <summary>
        /// This Hash-Table is used for getting the Infos about a view.
        /// </summary>
        private Dictionary<string, ILogicalDisplayProvider> displayProviders = new Dictionary<string, ILogicalDisplayProvider>();

        /// <summary>
        /// This Hash-Table has an entry for each display which became empty
        /// but no action is performed on it so far.
        /// </summary>
        private Dictionary<string, DisplaySource> pendingEmptyDisplays = new Dictionary<string, DisplaySource>();

        /// <summary>
        /// Implementation dispatcher.
        /// </summary>
        /// <remarks>This dispatcher is used primarily for implementing
        /// <see cref="VerifyAccess"/> calls.</remarks>
        private Dispatcher dispatcher = Dispatcher.CurrentDispatcher; 

        /// <summary>
        /// Source for operational logging.
        /// </summary>
        /// @PRQA S 3218 1
        private readonly PrettyTraceSource operationalTrace = TraceSourceFactory.GetSource(PredefinedTraceSource.OperationalLogger);

        #endregion

        #region CTOR

        public ViewManagerImpl() : base(null) { }

        public override void Initialize()
        {
            base.Initialize();

            // These events drive the lifetime: configuration is mapped when startup completes,
            // views are closed while terminating, and all state is dropped once terminated.
            this.ComponentFramework.StartupCompleting += ComponentFramework_StartupCompleting;
            this.ComponentFramework.Terminating += ComponentFramework_Terminating;
            this.ComponentFramework.Terminated += ComponentFramework_Terminated;

            this.isTerminating = false;
        }

        private void ComponentFramework_StartupCompleting(object sender, EventArgs e)
        {
            using (this.trace.OpenPerformanceLogBracket("InitViewManager"))
            {
                // Init configuration map access.
                this.BuildViewConfigurationMap();
            }
        }

        private void ComponentFramework_Terminating(object sender, CancelEventArgs e)
        {
            this.isTerminating = true;
            // Queued empty-display notifications are discarded first, and isTerminating blocks new
            // ones. The forced close then does not produce DisplayEmpty events or reopen attempts.
            this.pendingEmptyDisplays.Clear();
            this.CloseAllViews(true);
        }

        private void ComponentFramework_Terminated(object sender, EventArgs e)
        {
            this.viewInfos.Clear();
            this.displayUsers.Clear();

            foreach (ILogicalDisplayProvider provider in this.displayProviders.Values)
            {
                provider.DisplayClosedItself -= this.OnDisplayClosedItself;
            }

            this.displayProviders.Clear();

            if (this.mainDisplayProvider != null)
            {
                this.mainDisplayProvider.DisplayClosedItself -= this.OnDisplayClosedItself;
                this.mainDisplayProvider = null;
            }

            this.viewConfigurationMap = null;
            this.allViewConfigurations = null;
            this.dialogService = null;
            this.mappingsByCategory = null;
        }

        #endregion

        #region IViewManager Members

        public ILogicalDisplayProvider MainDisplayProvider
        {
            get
            {
                // The main provider is resolved lazily on first use and then cached. An explicit
                // provider set through the setter wins over the application's main window. The
                // DisplayClosedItself handler is attached once per cached instance.
                if (this.mainDisplayProvider == null)
                {
                    if (this.expicitDisplayProvider != null)
                    {
                        this.mainDisplayProvider = this.expicitDisplayProvider;
                    }
                    else
                    {
                        System.Windows.Window mainWindow = System.Windows.Application.Current?.MainWindow;
                        if (mainWindow == null)
                        {
                            // This can happen when the getter runs before the application has a
                            // main window.
                            throw new InvalidOperationException("ViewManager: Cannot access main window.");
                        }

                        this.mainDisplayProvider = mainWindow as ILogicalDisplayProvider;
                        if (this.mainDisplayProvider == null)
                        {
                            throw new InvalidOperationException("ViewManager: Main window is not a LogicalDisplayProvider.");
                        }
                    }

                    this.mainDisplayProvider.DisplayClosedItself += this.OnDisplayClosedItself;
                }

                return this.mainDisplayProvider;
            }
            set
            {
                this.dispatcher.VerifyAccess();

                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                this.expicitDisplayProvider = value;

                // The cached provider is dropped and unhooked. The next get picks up the new
                // explicit provider and subscribes to it.
                if (this.mainDisplayProvider != null)
                {
                    this.mainDisplayProvider.DisplayClosedItself -= this.OnDisplayClosedItself;
                    this.mainDisplayProvider = null;
                }
            }
        }

        /// <summary>
        /// Informs whether the view is known.
        /// </summary>
        /// <param name="viewSystemName">The system name of the view.</param>
        /// <returns>True, if the view is known.</returns>
        /// <exception cref="ArgumentNullException">viewSystemName</exception>
        /// <exception cref="NotSupportedException">Invalid view</exception>
        /// <exception cref="InvalidOperationException">Cannot find component</exception>
        public bool IsViewKnown(string viewSystemName)
        {
            this.dispatcher.VerifyAccess();

            if (string.IsNullOrEmpty(viewSystemName))
            {
                throw new ArgumentNullException("viewSystemName");
            }

            return this.RawIsViewKnown(viewSystemName);
        }

        /// <summary>
        /// Opens a view using the native display (or the provider's
        /// display, if the view is provided by another view).
        /// </summary>
        /// <param name="viewSystemName">System name of the open view.</param>
        /// <exception cref="ArgumentNullException">viewSystemName</exception>
        /// <exception cref="NotSupportedException">Invalid view</exception>
        /// <exception cref="ViewOpenFailedException">ViewOpen Failed</exception>
        /// <exception cref="InvalidOperationException">View manager is in an invalid state</exception>
        /// <exception cref="InvalidOperationException">Cannot find component</exception>
        /// <exception cref="InvalidConfigFileException">Specified component cannot be found</exception>
        /// <exception cref="KeyNotFoundException">Configuration of the view cannot be found</exception>
        /// <exception cref="InvalidConfigFileException">Specified component has wrong type</exception>
        public void OpenView(string viewSystemName)
        {
            this.OpenView(viewSystemName, null, null);
        }

        /// <summary>
        /// Opens a view using the native display (or the provider's
        /// display, if the view is provided by another view).
        /// </summary>
        /// <param name="viewSystemName">System name of the open view.</param>
        /// <param name="connectionArgument">A connection argument which depends
        /// on the view's ViewModel implementation.</param>
        /// <exception cref="ArgumentNullException">viewSystemName</exception>
        /// <exception cref="NotSupportedException">Invalid view</exception>
        /// <exception cref="ViewOpenFailedException">ViewOpen failed</exception>
        /// <exception cref="ConnectionRefusedException">The view model refused the view.</exception>
        /// <exception cref="InvalidOperationException">Cannot find component</exception>
        /// <exception cref="InvalidOperationException">ViewManager is in an invalid state</exception>
        /// <exception cref="InvalidConfigFileException">Specified component cannot be found</exception>
        /// <exception cref="KeyNotFoundException">Configuration of the view or a display cannot be found</exception>
        /// <exception cref="InvalidConfigFileException">Specified component has wrong type</exception>
        public void OpenView(string viewSystemName, object connectionArgument)
        {
            this.OpenView(viewSystemName, connectionArgument, null);
        }

        public void OpenView(string viewSystemName, object connectionArgument, object displayParameters)
        {
            this.dispatcher.VerifyAccess();

            if (string.IsNullOrEmpty(viewSystemName))
            {
                throw new ArgumentNullException("viewSystemName");
            }

            ViewConfig config = this.RawGetViewConfiguration(viewSystemName);

            // This check runs before any change is made. If the current user of the target display
            // cannot close, nothing is opened or closed.
            if (!this.RawCanOpenView(config))
            {
                throw new ViewOpenFailedException("The view currently using the display cannot be closed.");
            }

            // RawOpenView collects failures of the view and its nested child views instead of
            // throwing. They are reported after the whole tree has been attempted.
            var errors = new List<ViewOpenFailedException>();
            try
            {
                this.RawOpenView(config, connectionArgument, displayParameters, OpenOptions.SelectDisplay, errors);
                // A failure collected here is shown in a dialog but does not throw. OpenView then
                // returns normally even though some views did not open.
                this.HandleOpenViewResults(errors);
            }
            catch (ConnectionRefusedException ex)
            {
                this.HandleConnectionRefused(viewSystemName, ex);
            }
            catch (Exception ex)
            {
                // Any other exception, including one thrown from the failure dialogs, is wrapped
                // as ViewOpenFailedException.
                throw new ViewOpenFailedException(string.Format("Could not open view \"{0}\".", viewSystemName), ex);
            }
        }

        private void HandleOpenViewResults(List<ViewOpenFailedException> results)
        {
            // Only one dialog is shown per plug-in name. Several failing views that share a
            // caption, or a module, produce a single message.
            var processedPlugins = new HashSet<string>();
            foreach (ViewOpenFailedException exception in results)
            {
                ViewConfig viewConfig = this.RawGetViewConfiguration(exception.ViewConfig.ViewSystemName);
                string plugInName = "PlugIn";

                if (!string.IsNullOrEmpty(viewConfig.Caption))
                {
                    plugInName = Resources.GetString(this, viewConfig.Caption);
                }
                else
                {
                    // Without a caption, the module of the method that threw the innermost
                    // exception names the plug-in, for example "Foo.dll" becomes "Foo". This
                    // throws if the base exception has no TargetSite.
                    plugInName = exception.GetBaseException().TargetSite.Module.Name.Replace(".dll", "");
                }

                if (!processedPlugins.Contains(plugInName))
                {
                    processedPlugins.Add(plugInName);

                    this.ShowOpenViewFailureDialog(exception, plugInName);
                }
            }
        }

        private void ShowOpenViewFailureDialog(ViewOpenFailedException exception, string plugInName)
        {
            TraceSourceFactory.GetSource(PredefinedTraceSource.SmartHMI).WriteException(exception, false);

            string message = string.Format(this.Resources.GetString(this, "SmartHMI#DialogMessageOpenViewFailure"), plugInName);
            this.DialogService.ModalMessageBox(this.Resources, "Common#MsgErrorTitle", MessageBoxSymbol.Error, MessageBoxButtons.Ok, message);
        }

        /// <summary>
        /// Closes a view.
        /// </summary>
        /// <param name="viewSystemName">System name of the view to close.</param>
        /// <exception cref="ArgumentNullException">viewSystemName</exception>
        /// <exception cref="NotSupportedException">Invalid view</exception>
        /// <exception cref="ViewCloseFailedException">ViewClose failed</exception>
        /// <exception cref="InvalidOperationException">Cannot find component</exception>
        /// <exception cref="InvalidConfigFileException">Specified component cannot be found</exception>
        /// <exception cref="KeyNotFoundException">Configuration of the view cannot be found</exception>
        /// <exception cref="InvalidConfigFileException">Specified component has wrong type</exception>
        public void CloseView(string viewSystemName)
        {
            this.dispatcher.VerifyAccess();

            if (string.IsNullOrEmpty(viewSystemName))
            {
                throw new ArgumentNullException("viewSystemName");
            }

            if (!this.RawCanCloseView(viewSystemName))
            {
                throw new ViewCloseFailedException(string.Format("The view \"{0}\" refuses closing.", viewSystemName));
            }

            try
            {
                // CloseProvider lets the provider close too when this was its last open child.
                // RequestCloseView lets a non-permanent display close through the view instead of
                // a forced close.
                this.RawCloseView(viewSystemName, CloseOptions.CloseProvider | CloseOptions.RequestCloseView);
            }
            catch (Exception ex)
            {
                throw new ViewCloseFailedException(string.Format("Could not close view \"{0}\".", viewSystemName), ex);
            }
        }

        /// <summary>
        /// Closes a view immediately without notifying the view and without closing the display.
        /// </summary>
        /// <remarks>This method must be used only with extreme carefullness because
        /// there is no way the view and/or the provider can interfere with the closing.
        /// So using it won't break anything if used without knowing all consequences
        /// will break a lot.</remarks>
        /// <param name="viewSystemName">System name of the view to close forcably.</param>
        public void ForceCloseView(string viewSystemName)
        {
            this.dispatcher.VerifyAccess();

            if (string.IsNullOrEmpty(viewSystemName))
            {
                throw new ArgumentNullException("viewSystemName");
            }

            try
            {
                // RequestCloseView is not set, so the view is not asked. The display is closed and
                // the view model disconnected directly.
                this.RawCloseView(viewSystemName, CloseOptions.CloseDisplay | CloseOptions.CloseProvider | CloseOptions.Disconnect);
            }
            catch (Exception ex)
            {
                throw new ViewCloseFailedException(string.Format("Could not close view \"{0}\".", viewSystemName), ex);
            }
        }

        /// <summary>
        /// Opens a view if it isn't open or closes it if it's open already.
        /// </summary>
        /// <param name="viewSystemName">System name of the view to toggle.</param>
        /// <exception cref="ArgumentNullException">viewSystemName</exception>
        /// <exception cref="NotSupportedException">Invalid view</exception>
        /// <exception cref="ViewOpenFailedException">ViewOpen Failed</exception>
        /// <exception cref="InvalidOperationException">View manager is in an invalid state</exception>
        /// <exception cref="InvalidOperationException">Cannot find component</exception>
        /// <exception cref="InvalidConfigFileException">Specified component cannot be found</exception>
        /// <exception cref="KeyNotFoundException">Configuration of the view cannot be found</exception>
        /// <exception cref="InvalidConfigFileException">Specified component has wrong type</exception>
        public void ToggleView(string viewSystemName)
        {
            this.ToggleView(viewSystemName, null);
        }

        /// <summary>
        /// Opens a view if it isn't open or closes it if it's open already.
        /// </summary>
        /// <param name="viewSystemName">System name of the view to toggle.</param>
        /// <param name="connectionArgument">A connection argument which depends
        /// on the view's ViewModel implementation.</param>
        /// <exception cref="ArgumentNullException">viewSystemName</exception>
        /// <exception cref="NotSupportedException">Invalid view</exception>
        /// <exception cref="ViewOpenFailedException">ViewOpen failed</exception>
        /// <exception cref="ViewCloseFailedException">ViewClose failed</exception>
        /// <exception cref="InvalidOperationException">View manager is in an invalid state</exception>
        /// <exception cref="InvalidOperationException">Cannot find component</exception>
        /// <exception cref="InvalidConfigFileException">Specified component cannot be found</exception>
        /// <exception cref="KeyNotFoundException">Configuration of the view cannot be found</exception>
        /// <exception cref="InvalidConfigFileException">Specified component has wrong type</exception>
        public void ToggleView(string viewSystemName, object connectionArgument)
        {
            if (string.IsNullOrEmpty(viewSystemName))
            {
                throw new ArgumentNullException("viewSystemName");
            }

            // An open view is closed, and a closed view is opened. A view that is registered but
            // not connected counts as closed and goes to OpenView, which then only selects its
            // display.
            if (!this.IsViewOpen(viewSystemName))
            {
                this.OpenView(viewSystemName, connectionArgument);
            }
            else
            {
                this.CloseView(viewSystemName);
            }
        }

        /// <summary>
        /// Informs whether the view is open.
        /// </summary>
        /// <param name="viewSystemName">System name of the view.</param>
        /// <returns>True, if the view is open.</returns>
        /// <exception cref="ArgumentNullException">viewSystemName</exception>
        /// <exception cref="NotSupportedException">Invalid view</exception>
        /// <exception cref="InvalidOperationException">Cannot find component</exception>
        /// <exception cref="InvalidConfigFileException">Specified component cannot be found</exception>
        /// <exception cref="KeyNotFoundException">Configuration of the view cannot be found</exception>
        /// <exception cref="InvalidConfigFileException">Specified component has wrong type</exception>
        public bool IsViewOpen(string viewSystemName)
        {
            this.dispatcher.VerifyAccess();

            if (string.IsNullOrEmpty(viewSystemName))
            {
                throw new ArgumentNullException("viewSystemName");
            }

            return this.RawIsViewOpen(viewSystemName);
        }

        /// <summary>
        /// Gets an open view.
        /// </summary>
        /// <param name="viewSystemName">System name of the view.</param>
        /// <returns>View information.</returns>
        /// <exception cref="ArgumentNullException">viewSystemName</exception>
        /// <exception cref="NotSupportedException">Invalid view</exception>
        /// <exception cref="KeyNotFoundException">The view is not open</exception>
        /// <exception cref="InvalidOperationException">Cannot find component</exception>
        /// <exception cref="InvalidConfigFileException">Specified component cannot be found</exception>
        /// <exception cref="KeyNotFoundException">Configuration of the view cannot be found</exception>
        /// <exception cref="InvalidConfigFileException">Specified component has wrong type</exception>
        public IView GetOpenView(string viewSystemName)
        {
            this.dispatcher.VerifyAccess();

            if (string.IsNullOrEmpty(viewSystemName))
            {
                throw new ArgumentNullException("viewSystemName");
            }

            if (!this.viewInfos.ContainsKey(viewSystemName))
            {
                throw new KeyNotFoundException(string.Format("GetOpenView: The view \"{0}\" is not open.", viewSystemName));
            }

            return this.viewInfos[viewSystemName].View;
        }

        /// <summary>
        /// Checks whether the view can be closed.
        /// </summary>
        /// <param name="viewSystemName">System name of the view.</param>
        /// <returns>True, if the view can be closed.</returns>
        /// <exception cref="ArgumentNullException">viewSystemName</exception>
        /// <exception cref="NotSupportedException">Invalid view</exception>
        /// <exception cref="InvalidOperationException">Cannot find component</exception>
        /// <exception cref="InvalidConfigFileException">Specified component cannot be found</exception>
        /// <exception cref="KeyNotFoundException">Configuration of the view cannot be found</exception>
        /// <exception cref="InvalidConfigFileException">Specified component has wrong type</exception>
        public bool CanCloseView(string viewSystemName)
        {
            this.dispatcher.VerifyAccess();

            if (string.IsNullOrEmpty(viewSystemName))
            {
                throw new ArgumentNullException("viewSystemName");
            }

            return this.RawCanCloseView(viewSystemName);
        }

        /// <summary>
        /// Checks whether the view can be opened.
        /// </summary>
        /// <param name="viewSystemName">System name of the view.</param>
        /// <returns>True, if the view can be opened.</returns>
        /// <exception cref="ArgumentNullException">viewSystemName</exception>
        /// <exception cref="NotSupportedException">Invalid view</exception>
        /// <exception cref="InvalidOperationException">Cannot find component</exception>
        /// <exception cref="InvalidConfigFileException">Specified component cannot be found</exception>
        /// <exception cref="KeyNotFoundException">Configuration of the view cannot be found</exception>
        /// <exception cref="InvalidConfigFileException">Specified component has wrong type</exception>
        public bool CanOpenView(string viewSystemName)
        {
            this.dispatcher.VerifyAccess();

            if (string.IsNullOrEmpty(viewSystemName))
            {
                throw new ArgumentNullException("viewSystemName");
            }

            ViewConfig config = this.RawGetViewConfiguration(viewSystemName);

            return this.RawCanOpenView(config);
        }

        /// <summary>
        /// Checks whether the view can be toggled.
        /// </summary>
        /// <param name="viewSystemName">System name of the view.</param>
        /// <returns>True, if the view can be toggled.</returns>
        /// <exception cref="ArgumentNullException">viewSystemName</exception>
        /// <exception cref="NotSupportedException">Invalid view</exception>
        /// <exception cref="InvalidOperationException">Cannot find component</exception>
        /// <exception cref="InvalidConfigFileException">Specified component cannot be found</exception>
        /// <exception cref="KeyNotFoundException">Configuration of the view cannot be found</exception>
        /// <exception cref="InvalidConfigFileException">Specified component has wrong type</exception>
        public bool CanToggleView(string viewSystemName)
        {
            if (string.IsNullOrEmpty(viewSystemName))
            {
                throw new ArgumentNullException("viewSystemName");
            }

            ViewConfig config = this.RawGetViewConfiguration(viewSystemName);

            if (!this.RawIsViewOpen(viewSystemName))
            {
                return this.RawCanOpenView(config);
            }

            return this.RawCanCloseView(viewSystemName);
        }

        /// <summary>
        /// Closes all open views.
        /// </summary>
        /// <param name="forceDisconnect">If true the whole view tree is closed without
        /// trying to hook up a new view's ViewModel after each closed view instance.</param>
        public void CloseAllViews(bool forceDisconnect)
        {
            this.dispatcher.VerifyAccess();

            // The keys are copied because RawCloseView removes entries, and children of closed
            // providers, while the loop runs. Names that are already gone are skipped by
            // RawCloseView.
            string[] viewsToClose = new string[this.viewInfos.Count];
            this.viewInfos.Keys.CopyTo(viewsToClose, 0);

            var options = forceDisconnect ? CloseOptions.CloseDisplay | CloseOptions.Disconnect : CloseOptions.RequestCloseView;

            foreach (string viewSystemName in viewsToClose)
            {
                // Without forceDisconnect, views that refuse are left open and their providers
                // stay open with them.
                if (forceDisconnect || this.RawCanCloseView(viewSystemName))
                {
                    this.RawCloseView(viewSystemName, options);
                }
            }
        }

        #endregion

        #region IViewManager Events

        /// <summary>
        /// Fired, when a view is connected to its ViewModel.
        /// </summary>
        /// <remarks>This event is fired after all views on all display providers
        /// are connected.
        /// </remarks>
        public event EventHandler<ViewConnectionChangedEventArgs> ViewConnected;

        /// <summary>
        /// Fired, when a view is disconnecting from its ViewModel.
        /// </summary>
        /// <remarks>This event is fired before all views on all display providers
        /// are disconnected.
        /// </remarks>
        public event EventHandler<ViewConnectionChangedEventArgs> ViewDisconnecting;

        /// <summary>
        /// Is fired, when a view is about be be opened on a display.
        /// </summary>
        /// <remarks>
        /// 	<para>This event is fired when a view is selected as the current view
        /// of its display. This happens at opening and when a view is selected
        /// caused by user interaction.</para>
        /// 	<para>This event is fired before the view's connection is completed.</para>
        /// 	<para>If there is a display provider, the event is fired first
        /// for the display provider and then for the actual view.</para>
        /// 	<para>Please note that the builtin feature of WPF to select views
        /// by tab key press is not reflected by this event. Client code which needs
        /// also to react on tabbing must hook up the events of this class also.</para>
        /// </remarks>
        public event EventHandler<DisplayEventArgs> DisplaySelecting;

        /// <summary>
        /// Is fired, when a view is completely opened and assigned to a display.
        /// </summary>
        /// <remarks>
        /// 	<para>This event is fired when a view is selected as the current view
        /// of its display. This happens at opening and when a view is selected
        /// caused by user interaction.</para>
        /// 	<para>This event is fired after the view's connection is completed.</para>
        /// 	<para>If there is a display provider, the event is fired first
        /// for the display provider and then for the actual view.</para>
        /// 	<para>Please note that the builtin feature of WPF to select views
        /// by tab key press is not reflected by this event. Client code which needs
        /// also to react on tabbing must hook up the events of this class also.</para>
        /// </remarks>
        public event EventHandler<DisplayEventArgs> DisplaySelected;

        /// <summary>
        /// Fired, when a display became free of views (temporarily).
        /// </summary>
        /// <remarks>This event is fired, when the last view which uses
        /// a display is disconnected. This might also happen if a view is
        /// disconnected in order to connect a different view to a
        /// shared display.</remarks>
        public event EventHandler<DisplayEventArgs> DisplayEmpty;
        #endregion

        #region IViewManager Queries

        /// <summary>
        /// Gets the display source for a view.
        /// </summary>
        /// <param name="viewSystemName">System name of the view.</param>
        /// <returns>Display information.</returns>
        /// <exception cref="ArgumentNullException">viewSystemName</exception>
        /// <exception cref="NotSupportedException">Invalid view</exception>
        /// <exception cref="InvalidOperationException">Cannot find component</exception>
        /// <exception cref="InvalidConfigFileException">Specified component cannot be found</exception>
        /// <exception cref="KeyNotFoundException">Configuration of the view cannot be found</exception>
        /// <exception cref="InvalidConfigFileException">Specified component has wrong type</exception>
        public DisplaySource GetDisplayForView(string viewSystemName)
        {
            this.dispatcher.VerifyAccess();

            if (string.IsNullOrEmpty(viewSystemName))
            {
                throw new ArgumentNullException("viewSystemName");
            }

            return this.RawGetViewConfiguration(viewSystemName).DisplaySource;
        }

        /// <summary>
        /// Gets the display of an open view.
        /// </summary>
        /// <param name="source">Display source of open view.</param>
        /// <returns>The display.</returns>
        /// <exception cref="ArgumentNullException">source</exception>
        /// <exception cref="ArgumentException">Display provider view is not known</exception>
        /// <exception cref="InvalidOperationException">Cannot find component</exception>
        /// <exception cref="InvalidConfigFileException">Specified component cannot be found</exception>
        /// <exception cref="KeyNotFoundException">Configuration of the view cannot be found</exception>
        /// <exception cref="InvalidConfigFileException">Specified component has wrong type</exception>
        public LogicalDisplay GetDisplay(DisplaySource source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            ILogicalDisplayProvider displayProvider = this.MainDisplayProvider;

            // A display hosted by a provider view can only be resolved while that provider is
            // open. Otherwise null is returned.
            if (!source.IsOnMainDisplayProvider)
            {
                if (!this.RawIsViewKnown(source.ProviderViewName))
                {
                    throw new ArgumentException(string.Format("The display provider \"{0}\" is not known.", source.ProviderViewName));
                }

                if (!this.RawIsViewOpen(source.ProviderViewName))
                {
                    // Display provider not open.
                    return null;
                }

                displayProvider = this.displayProviders[source.ProviderViewName];
            }

            return displayProvider.GetDisplay(source.DisplayID);
        }

        /// <summary>
        /// Gets the display being used by an open view.
        /// </summary>
        /// <param name="viewSystemName">System name of the view.</param>
        /// <returns>The display the view is using. Null if the view is not open.</returns>
        /// <exception cref="KeyNotFoundException">Configuration of view cannot be found</exception>
        /// <exception cref="InvalidConfigFileException">Specified component cannot be found</exception>
        /// <exception cref="InvalidConfigFileException">Specified component has wrong type</exception>
        public LogicalDisplay GetOpenDisplay(string viewSystemName)
        {
            this.dispatcher.VerifyAccess();

            if (string.IsNullOrEmpty(viewSystemName))
            {
                throw new ArgumentNullException("viewSystemName");
            }

            if (!this.RawIsViewOpen(viewSystemName))
            {
                return null;
            }

            return this.viewInfos[viewSystemName].Display;
        }

        /// <summary>
        /// Looks up the current view being displayed on a display.
        /// </summary>
        /// <param name="source">Display source (which display to look at).</param>
        /// <returns>View, if there is any, or null.</returns>
        /// <exception cref="NotSupportedException">Invalid view</exception>
        /// <exception cref="ArgumentException">Display provider view is not known</exception>
        /// <exception cref="ArgumentException">Display is not known.</exception>
        /// <exception cref="KeyNotFoundException">Configuration of view cannot be found</exception>
        /// <exception cref="InvalidOperationException">Cannot find component</exception>
        /// <exception cref="InvalidConfigFileException">Specified component cannot be found</exception>
        /// <exception cref="InvalidConfigFileException">Specified component has wrong type</exception>
        public IView GetViewOnDisplay(DisplaySource source)
        {
            LogicalDisplay display = this.GetDisplay(source);

            if (display == null)
            {
                // A null display is reported as unknown here even when only the provider is
                // closed.
                throw new ArgumentException(string.Format("The display \"{0}\" is not known.", source.DisplayID));
            }

            if (!this.displayUsers.ContainsKey(display))
            {
                return null;
            }

            string viewSystemName = this.displayUsers[display];

            return this.viewInfos[viewSystemName].View;
        }

        /// <summary>
        /// Gets the system name of an open view.
        /// </summary>
        /// <param name="view">the view.</param>
        /// <returns>name of the view if it have been opened through the view manager.</returns>
        /// <exception cref="ArgumentNullException">view</exception>
        /// <exception cref="ArgumentException">view is not open</exception>
        public string GetNameOfView(IView view)
        {
            this.dispatcher.VerifyAccess();

            if (view == null)
            {
                throw new ArgumentNullException("view");
            }

            /// @PRQA S 3200 1
            foreach (ViewInfo viewInfo in this.viewInfos.Values)
            {
                if (view == viewInfo.View)
                {
                    return viewInfo.Configuration.ViewSystemName;
                }
            }

            throw new ArgumentException("View is not open");
        }

        public string[] GetAssociatedViewNames(string viewModelName)
        {
            if (string.IsNullOrEmpty(viewModelName))
            {
                throw new ArgumentNullException("viewModelName");
            }

            var viewSystemNames = new List<string>();

            /// @PRQA S 3200 1
            foreach (ViewConfig config in this.AllViewConfigurations)
            {
                // The comparison is ordinal, case-sensitive and culture-invariant. Views sharing
                // one view model component are all returned.
                if (config.ViewModelComponent.Equals(viewModelName, StringComparison.InvariantCulture))
                {
                    viewSystemNames.Add(config.ViewSystemName);
                }
            }

            return viewSystemNames.ToArray();
        }
        #endregion

        #region IViewManager Display Mappings

        /// <summary>
        /// Gets all display mappings for a category suffix.
        /// </summary>
        /// <param name="category">The category suffix.</param>
        /// <returns>All mappings for the given category. The array
        /// is empty, if there is no mapping.</returns>
        /// <exception cref="ArgumentNullException">category</exception>
        /// <exception cref="InvalidConfigFileException">View configurations are corrupt</exception>
        public DisplayMapping[] GetDisplayMappings(string category)
        {
            if (string.IsNullOrEmpty(category))
            {
                throw new ArgumentNullException("category");
            }

            // Mappings are built on first use and kept until termination.
            if (this.mappingsByCategory == null)
            {
                this.BuildDisplayMappings();
            }

            if (!this.mappingsByCategory.ContainsKey(category))
            {
                return new DisplayMapping[0];
            }

            return this.mappingsByCategory[category].ToArray();
        }

        #endregion

        #region IViewManager Commands

        /// <summary>
        /// Gets all command calls of a view.
        /// </summary>
        /// <param name="viewSystemName">System name of the view.</param>
        /// <returns>Command calls of the view.</returns>
        /// <exception cref="ArgumentNullException">viewSystemName</exception>
        /// <exception cref="NotSupportedException">Invalid view</exception>
        /// <exception cref="InvalidOperationException">Cannot find component</exception>
        /// <exception cref="InvalidConfigFileException">Specified component cannot be found</exception>
        /// <exception cref="KeyNotFoundException">Configuration of the view cannot be found</exception>
        /// <exception cref="InvalidConfigFileException">Specified component has wrong type</exception>
        public CommandCall[] GetAllViewCommands(string viewSystemName)
        {
            if (string.IsNullOrEmpty(viewSystemName))
            {
                throw new ArgumentNullException("viewSystemName");
            }

            ViewConfig viewConfig = this.RawGetViewConfiguration(viewSystemName);

            if (!viewConfig.HasCommandCalls)
            {
                return emptyCommandCalls;
            }

            return viewConfig.CommandCalls;
        }

        /// <summary>
        /// Gets a command call for a view.
        /// </summary>
        /// <param name="viewSystemName">System name of the view.</param>
        /// <param name="commandSystemName">System name of the command call.</param>
        /// <returns>Requested command call.</returns>
        /// <exception cref="ArgumentNullException">viewSystemName</exception>
        /// <exception cref="NotSupportedException">Invalid view</exception>
        /// <exception cref="ArgumentNullException">commandSystemName</exception>
        /// <exception cref="InvalidOperationException">Cannot find component</exception>
        /// <exception cref="InvalidConfigFileException">Specified component cannot be found</exception>
        /// <exception cref="KeyNotFoundException">Configuration of the view cannot be found</exception>
        /// <exception cref="InvalidConfigFileException">Specified component has wrong type</exception>
        public CommandCall GetViewCommand(string viewSystemName, string commandSystemName)
        {
            if (string.IsNullOrEmpty(viewSystemName))
            {
                throw new ArgumentNullException("viewSystemName");
            }

            if (string.IsNullOrEmpty(commandSystemName))
            {
                throw new ArgumentNullException("commandSystemName");
            }

            return this.RawGetViewConfiguration(viewSystemName).GetCommandCall(commandSystemName);
        }

        #endregion

        #region IViewManager ViewConfigurations

        /// <summary>
        /// Gets the configuration of a view.
        /// </summary>
        /// <param name="viewSystemName">System name of the view.</param>
        /// <returns>Configuration of the view.</returns>
        /// <exception cref="ArgumentNullException">viewSystemName</exception>
        /// <exception cref="NotSupportedException">Invalid view</exception>
        /// <exception cref="InvalidOperationException">Cannot find component</exception>
        /// <exception cref="InvalidConfigFileException">Specified component cannot be found</exception>
        /// <exception cref="KeyNotFoundException">Configuration of the view cannot be found</exception>
        /// <exception cref="InvalidConfigFileException">Specified component has wrong type</exception>
        public IViewConfiguration GetViewConfiguration(string viewSystemName)
        {
            if (string.IsNullOrEmpty(viewSystemName))
            {
                throw new ArgumentNullException("viewSystemName");
            }

            return this.RawGetViewConfiguration(viewSystemName);
        }

        /// <summary>
        /// Gets all view configurations.
        /// </summary>
        /// <value>All configurations.</value>
        /// <exception cref="InvalidConfigFileException">View configurations are corrupt</exception>
        public IEnumerable<IViewConfiguration> ViewConfigurations
        {
            get
            {
                foreach (ViewConfig viewConfiguration in this.AllViewConfigurations)
                {
                    yield return viewConfiguration;
                }
            }
        }
        #endregion

        #region IStartupCheckable members

        /// <summary>
        /// Performs a configuration check and initialization
        /// which takes place after the framework extension has
        /// been added.
        /// </summary>
        public void Check()
        {
            // Check() builds a temporary instance of every configured view to validate the
            // configuration. Only provider views are connected, so that their displays can be
            // queried. Everything is torn down in the finally block, whether the check passes or
            // fails.
            var pendingProviderViews = new List<ViewConfig>();
            var connectedViewModels = new List<IViewModel>();
            var connectedDisplayProviders = new Dictionary<string, ILogicalDisplayProvider>();
            var disposables = new List<IDisposable>();

            try
            {
                foreach (ViewConfig viewConfig in this.AllViewConfigurations)
                {
                    this.trace.WriteLine(TraceEventType.Verbose, "Checking view \"{0}\" ...", viewConfig.ViewSystemName);

                    /* Do some checks */
                    /* ========== */
                    viewConfig.Check();

                    IViewModel viewModel = this.GetViewModel(viewConfig.ViewModelComponent);
                    IView view = ViewInfo.CreateView(viewConfig.ViewTypeName, viewModel.GetType());

                    var disposable = view as IDisposable;
                    if (disposable != null)
                    {
                        disposables.Add(disposable);
                    }

                    var checkable = view as IStartupCheckable;
                    if (checkable != null)
                    {
                        checkable.Check();
                    }

                    if (viewConfig.HasChildViews)
                    {
                        /* Provider check.
                         * ========== */
                        var displayProvider = view as ILogicalDisplayProvider;
                        if (displayProvider == null)
                        {
                            throw new InvalidOperationException(
                                string.Format("ViewManager: View \"{0}\" is not a LogicalDisplayProvider.", viewConfig.ViewSystemName));
                        }

                        connectedDisplayProviders[viewConfig.ViewSystemName] = displayProvider;

                        /* Initialize view and connect to the ViewModel.
                         * ========== */
                        view.ServiceProvider = this.Site;

                        // Only view models that this check connected itself are disconnected
                        // afterwards. Ones already connected are left as they are.
                        if (!viewModel.IsConnected)
                        {
                            this.trace.WriteLine(TraceEventType.Verbose, "Connecting view \"{0}\" to ViewModel \"{1}\" ...", viewConfig.ViewSystemName, viewModel.GetType().Name);
                            viewModel.Connect();
                            connectedViewModels.Add(viewModel);
                        }

                        view.Connect(viewModel, viewConfig.ViewSystemName, viewConfig.ConnectionArgument);
                    }

                    if (viewConfig.HasDisplayProvider)
                    {
                        // Child view => assign to provider later.
                        pendingProviderViews.Add(viewConfig);
                    }
                    else
                    {
                        // Non display provider, assign its display from the main-provider.
                        if (this.MainDisplayProvider.GetDisplay(viewConfig.DisplayID) == null)
                        {
                            throw new KeyNotFoundException(string.Format(
                                "The display \"{0}\" cannot be retrieved from MainDisplayProvider.", viewConfig.DisplayID));
                        }
                    }
                }

                /* Check for cyclic display provider dependency.
                 * ========== */
                foreach (string viewSystemName in connectedDisplayProviders.Keys)
                {
                    this.trace.WriteLine(TraceEventType.Verbose, "Checking provider \"{0}\" ...", viewSystemName);

                    var viewNamePath = new List<string>();
                    string currentViewSystemName = viewSystemName;

                    // The check follows the DisplayProvider chain upwards until it reaches a
                    // top-level view. Seeing a name twice means a cycle, for example "A -> B ->
                    // A". BuildViewConfigurationMap has already made sure every provider name
                    // exists.
                    while (!string.IsNullOrEmpty(currentViewSystemName))
                    {
                        bool visitedBefore = viewNamePath.Contains(currentViewSystemName);
                        viewNamePath.Add(currentViewSystemName);

                        if (visitedBefore)
                        {
                            var pathBuilder = new System.Text.StringBuilder();
                            foreach (string viewName in viewNamePath)
                            {
                                if (pathBuilder.Length > 0)
                                {
                                    pathBuilder.Append(" -> ");
                                }

                                pathBuilder.Append(viewName);
                            }

                            throw new InvalidConfigFileException(string.Format(
                                "Cyclic display provider dependency detected: \"{0}\".", pathBuilder.ToString()));
                        }

                        currentViewSystemName = this.RawGetViewConfiguration(currentViewSystemName).DisplayProvider;
                    }
                }

                /* Assign views to "child view" providers.
                 * ========== */
                foreach (var viewConfig in pendingProviderViews)
                {
                    string displayProviderViewSystemName = viewConfig.DisplayProvider;
                    this.trace.WriteLine(TraceEventType.Verbose, "Checking display \"{0}\" of provider \"{1}\" ...", viewConfig.DisplayID, displayProviderViewSystemName);

                    // This throws KeyNotFoundException if the provider view was never connected
                    // here, which happens when it has no children registered through
                    // HasChildViews.
                    if (connectedDisplayProviders[displayProviderViewSystemName].GetDisplay(viewConfig.DisplayID) == null)
                    {
                        throw new KeyNotFoundException(string.Format(
                            "The display \"{0}\" cannot be retrieved from provider \"{1}\".", viewConfig.DisplayID, displayProviderViewSystemName));
                    }
                }

                /* Check the mapped displays.
                 * ========== */
                if (this.mappingsByCategory == null)
                {
                    this.BuildDisplayMappings();
                }

                /// @PRQA S 3200 1
                foreach (DisplayMappingCollection mappings in this.mappingsByCategory.Values)
                {
                    foreach (DisplayMapping mapping in mappings)
                    {
                        ILogicalDisplayProvider provider = this.MainDisplayProvider;
                        string providerName = provider.GetType().Name;

                        if (!mapping.Target.IsOnMainDisplayProvider)
                        {
                            providerName = mapping.Target.ProviderViewName;
                            // A mapping whose target provider is not a connected provider view
                            // throws KeyNotFoundException from this indexer.
                            provider = connectedDisplayProviders[providerName];
                        }

                        if (provider.GetDisplay(mapping.Target.DisplayID) == null)
                        {
                            throw new KeyNotFoundException(string.Format(
                                "The mapped display \"{0}\" of view \"{1}\" cannot be retrieved from provider \"{2}\".",
                                mapping.Target.DisplayID, mapping.Source, providerName));
                        }
                    }
                }
            }
            finally
            {
                // Disconnect display provider properly.
                foreach (ILogicalDisplayProvider provider in connectedDisplayProviders.Values)
                {
                    ((IView)provider).Disconnect();
                }

                foreach (IViewModel viewModel in connectedViewModels)
                {
                    this.trace.WriteLine(TraceEventType.Verbose, "ViewManager: Disconnecting ViewModel \"{0}\" ...", viewModel.GetType().Name);
                    viewModel.Disconnect();
                }

                /* Release all used components.
                 * ========== */
                pendingProviderViews.Clear();
                connectedDisplayProviders.Clear();
                connectedViewModels.Clear();

                foreach (IDisposable disposable in disposables)
                {
                    disposable.Dispose();
                }

                disposables.Clear(); // The views have to be disposed after the view models.
            }
        }

        #endregion

        #region IHasStartupAction members

        /// <summary>
        /// Tells the framework which action the framework
        /// extension wants to perform on launch.
        /// </summary>
        public void StartupAction()
        {
            this.trace.WriteLine(TraceEventType.Start, "ViewManager is opening startup views...");

            Stopwatch stopwatch = Stopwatch.StartNew();
            bool success = false;

            try
            {
                foreach (ViewConfig viewConfig in this.AllViewConfigurations)
                {
                    // Only top-level views are opened here. Child views that open on startup are
                    // opened by their provider in RawOpenView.
                    if (viewConfig.OpenOnStartup && !viewConfig.HasDisplayProvider)
                    {
                        this.OpenView(viewConfig.ViewSystemName);
                    }
                }
                success = true;
            }
            finally
            {
                stopwatch.Stop();
                this.trace.WriteLine(TraceEventType.Stop, "Opening startup views took {0}, success={1}", stopwatch.Elapsed, success);
            }
        }

        #endregion

        #region Event firing methods.

        internal void OnViewConnected(ViewInfo viewInfo)
        {
            ViewConfig config = viewInfo.Configuration;
            DisplaySource source = config.DisplaySource;

            // A view taking this display before the background pass runs cancels the pending
            // DisplayEmpty.
            this.pendingEmptyDisplays.Remove(source.FullName);

            if (this.ViewConnected != null)
            {
                this.ViewConnected(this, new ViewConnectionChangedEventArgs(config.ViewSystemName, viewInfo.View, source));
            }
        }

        internal void OnViewDisconnecting(ViewInfo viewInfo)
        {
            ViewConfig config = viewInfo.Configuration;
            DisplaySource source = config.DisplaySource;

            // Several disconnects are coalesced into one Background-priority dispatcher pass,
            // keyed by the full display name. This way DisplayEmpty does not fire when a display
            // is only momentarily empty during a swap. A reconnect before the pass runs removes
            // the entry again in OnViewConnected. Nothing is queued during termination.
            if (!this.isTerminating && !this.pendingEmptyDisplays.ContainsKey(source.FullName))
            {
                this.pendingEmptyDisplays[source.FullName] = source;

                if (!this.handleEmptyDisplaysLaunched)
                {
                    this.handleEmptyDisplaysLaunched = true;

                    this.dispatcher.BeginInvoke(
                        DispatcherPriority.Background,
                        (Action)this.HandlePendingEmptyDisplays
                    );
                }
            }

            if (this.ViewDisconnecting != null)
            {
                this.ViewDisconnecting(this, new ViewConnectionChangedEventArgs(config.ViewSystemName, viewInfo.View, source));
            }
        }

        internal void OnDisplaySelecting(ViewInfo viewInfo)
        {
            this.FireDisplayEvent(this.DisplaySelecting, viewInfo);
        }

        internal void OnDisplaySelected(ViewInfo viewInfo)
        {
            this.FireDisplayEvent(this.DisplaySelected, viewInfo);
        }

        #endregion

        #region Private Implementation

        /// <summary>Gets all configured views.</summary>
        /// <value>All view configurations.</value>
        private ViewConfig[] AllViewConfigurations
        {
            get
            {
                if (this.allViewConfigurations == null)
                {
                    /* Read configurations from all view configuration files */
                    this.allViewConfigurations = (ViewConfig[])this.ConfigurationService.ReadConfiguration("BelneVel.Common.ViewConfiguration", "BelneVel.SmartHMI.ViewConfiguration");

                    if (this.allViewConfigurations != null)
                    {
                        /// @PRQA S 3200 2
                        foreach (ViewConfig config in this.allViewConfigurations)
                        {
                            if (config == null)
                            {
                                throw new InvalidConfigFileException("View configuration");
                            }
                            config.Validate();
                            config.Attach(this);
                        }
                    }
                }

                return this.allViewConfigurations;
            }
        }

        /// <summary>
        /// Gets a view configuration by raw means. Used for performance improvements.
        /// </summary>
        /// <param name="viewSystemName">System name of the view.</param>
        /// <returns>The configuration.</returns>
        /// <exception cref="NotSupportedException">Invalid view</exception>
        /// <exception cref="InvalidOperationException">Cannot find component</exception>
        /// <exception cref="InvalidConfigFileException">Specified component cannot be found</exception>
        /// <exception cref="KeyNotFoundException">Configuration of the view cannot be found</exception>
        /// <exception cref="InvalidConfigFileException">Specified component has wrong type</exception>
        private ViewConfig RawGetViewConfiguration(string viewSystemName)
        {
            // The map exists only after StartupCompleting. Earlier, or after Terminated, this
            // throws NullReferenceException.
            if (!this.viewConfigurationMap.ContainsKey(viewSystemName))
            {
                throw new KeyNotFoundException(string.Format("The configuration for view \"{0}\" could not be found.", viewSystemName));
            }

            return this.viewConfigurationMap[viewSystemName];
        }

        private void HandlePendingEmptyDisplays()
        {
            // Termination may occur after the pass was queued. Pending entries are dropped without
            // firing.
            if (this.isTerminating)
            {
                this.pendingEmptyDisplays.Clear();
                return;
            }

            DisplaySource[] emptyDisplays = null;

            // The pending entries are snapshotted, because DisplayEmpty handlers may open views
            // and so change pendingEmptyDisplays. If nobody subscribes, entries are kept and not
            // fired.
            if (this.pendingEmptyDisplays.Count > 0 && this.DisplayEmpty != null)
            {
                emptyDisplays = new DisplaySource[this.pendingEmptyDisplays.Count];
                this.pendingEmptyDisplays.Values.CopyTo(emptyDisplays, 0);
            }

            // The flag is reset before the handlers run. A disconnect caused by a handler then
            // schedules a new pass instead of being lost.
            this.handleEmptyDisplaysLaunched = false;

            if (emptyDisplays != null)
            {
                foreach (DisplaySource displaySource in emptyDisplays)
                {
                    // This re-check is needed because an earlier handler in this loop may have
                    // connected a view to this display, which removes the entry.
                    if (this.pendingEmptyDisplays.ContainsKey(displaySource.FullName))
                    {
                        this.pendingEmptyDisplays.Remove(displaySource.FullName);

                        this.trace.WriteLine(TraceEventType.Verbose, "Fire DisplayEmpty for \"{0}\"", displaySource.FullName);
                        this.DisplayEmpty(this, new DisplayEventArgs(displaySource));
                    }
                }
            }
        }

        private bool RawIsViewKnown(string viewSystemName)
        {
            return this.viewConfigurationMap.ContainsKey(viewSystemName);
        }

        private void RawOpenView(ViewConfig configuration, object connectionArgument, object displayParameters, OpenOptions options, IList<ViewOpenFailedException> openViewExceptions)
        {
            if (openViewExceptions == null)
            {
                openViewExceptions = new List<ViewOpenFailedException>();
            }

            if (this.isTerminating)
            {
                return;
            }

            string viewSystemName = configuration.ViewSystemName;

            /* If the view is open, select the display. */
            if (this.viewInfos.ContainsKey(viewSystemName))
            {
                if ((options & OpenOptions.SelectDisplay) == OpenOptions.SelectDisplay)
                {
                    this.viewInfos[viewSystemName].SelectDisplay();
                }

                return;
            }

            this.trace.WriteLine(TraceEventType.Verbose, "ViewManager: Open view \"{0}\".", viewSystemName);

            /* Open display provider. */
            if (configuration.HasDisplayProvider && !this.RawIsViewOpen(configuration.DisplayProvider))
            {
                ViewConfig providerConfig = this.RawGetViewConfiguration(configuration.DisplayProvider);
                // The provider is opened with OpenOptions.None, so its display is not selected
                // before the child is open. If the provider fails, the error goes into the same
                // list, and RawGetDisplay then returns null, so the child silently gives up.
                this.RawOpenView(providerConfig, null, null, OpenOptions.None, openViewExceptions);
            }

            /* Get display of the view */
            LogicalDisplay display = this.RawGetDisplay(configuration);

            // A null display here only means the display provider view is not open. A missing
            // display ID on an open provider throws KeyNotFoundException from RawGetDisplay
            // instead.
            if (display == null)
            {
                // Display is not available, ignore.
                return;
            }

            /* Close current user of the display if any */
            if (this.displayUsers.ContainsKey(display))
            {
                string currentViewName = this.displayUsers[display];

                if (currentViewName != viewSystemName)
                {
                    /* Request closing */
                    this.RawCloseView(currentViewName, CloseOptions.RequestCloseView);
                    // Closing the previous user can cascade: if that view's provider loses its
                    // last child, the provider closes too, and another view may end up on this
                    // display. This call closes whatever now occupies the display, except the view
                    // being replaced, so the new view finds the display free.
                    this.EnsureViewsClosed(configuration, currentViewName); // Closing could cause other views to be closed too!

                    /* Give up, if the view on the display wouldn't close. */
                    if (this.RawIsViewOpen(currentViewName))
                    {
                        this.trace.WriteLine(TraceEventType.Verbose, "ViewManager: View \"{0}\" cannot be opened because view \"{1}\" on display \"{2}\" refused to close.", viewSystemName, currentViewName, display.ID);
                        return;
                    }
                }
                else
                {
                    // View is open => nothing to do.
                    return;
                }
            }

            IViewModel viewModel = null;
            ViewInfo viewInfo = null;

            try
            {
                viewModel = this.GetViewModel(configuration.ViewModelComponent);
                viewInfo = new ViewInfo(this, configuration, viewModel);
                // The view is registered before it connects. Nested calls, such as opening child
                // views or the connect callbacks, can then already see it as open, and the catch
                // block can find it to roll it back.
                this.viewInfos[viewSystemName] = viewInfo;

                if (!viewModel.IsConnected)
                {
                    this.trace.WriteLine(TraceEventType.Verbose, "ViewManager: Connecting ViewModel \"{0}\".", viewModel.GetType().Name);
                    viewModel.Connect();
                }

                viewInfo.OpenView(display, connectionArgument, displayParameters);

                // The display is claimed only after OpenView succeeds. If OpenView fails, the
                // display still belongs to nobody.
                this.displayUsers[display] = viewSystemName;

                /* If this is a display provider view, open all child views. */
                if (configuration.HasChildViews)
                {
                    if (!this.displayProviders.ContainsKey(viewSystemName))
                    {
                        // HasChildViews implies the view is a display provider. Check() verifies
                        // this at startup, so this cast throws InvalidCastException for a view
                        // that skipped that check.
                        ILogicalDisplayProvider viewAsProvider = (ILogicalDisplayProvider)viewInfo.View;
                        viewAsProvider.DisplayClosedItself += this.OnDisplayClosedItself;
                        this.displayProviders[viewSystemName] = viewAsProvider;
                    }

                    // Child views are opened in reverse configured order. Each child selects its
                    // own display when it opens, so the first configured child is selected last.
                    for (int i = configuration.ChildViews.Count - 1; i >= 0; i--)
                    {
                        var childViewConfig = configuration.ChildViews[i];

                        if (childViewConfig.OpenOnStartup)
                        {
                            this.RawOpenView(childViewConfig, null, null, OpenOptions.None, openViewExceptions);
                        }
                    }
                }

                viewInfo.SelectDisplay();

                this.TraceViewOperation("Opened", viewInfo, viewSystemName);
            }
            catch (Exception ex)
            {
                // Rolls back a partly opened view. The entry was already added to viewInfos, and
                // displayUsers may already point at the display. A forced close removes both,
                // closes the display and disconnects the view model if no other open view uses it.
                // The failure is collected rather than thrown, so sibling child views still get
                // their chance to open.
                this.RawCloseView(viewSystemName, CloseOptions.CloseDisplay | CloseOptions.Disconnect);

                // viewModel is null here when the component lookup itself failed. The exception
                // carries the configuration so HandleOpenViewResults can find the caption.
                openViewExceptions.Add(new ViewOpenFailedException(viewModel, configuration, string.Format("Could not open view \"{0}\".", viewSystemName), ex));
            }
        }

        private void EnsureViewsClosed(ViewConfig configuration, params string[] exceptedViewNames)
        {
            LogicalDisplay display = this.RawGetDisplay(configuration);

            if (!this.displayUsers.ContainsKey(display))
            {
                return;
            }

            string viewSystemName = this.displayUsers[display];

            if (viewSystemName != configuration.ViewSystemName && !exceptedViewNames.Contains(viewSystemName))
            {
                this.RawCloseView(viewSystemName, CloseOptions.RequestCloseView);
            }
        }

        private void RawCloseView(string viewSystemName, CloseOptions options)
        {
            if (!this.viewInfos.ContainsKey(viewSystemName))
            {
                return;
            }

            this.trace.WriteLine(TraceEventType.Verbose, "ViewManager: Close view \"{0}\" Options={1}", viewSystemName, options);
            var viewInfo = this.viewInfos[viewSystemName];
            var configuration = viewInfo.Configuration;

            this.TraceViewOperation("Closed", viewInfo, viewSystemName);

            /* Close views assigned to the display provider. */
            if (configuration.HasChildViews)
            {
                foreach (ViewConfig childViewConfig in configuration.ChildViews)
                {
                    if (this.RawIsViewOpen(childViewConfig.ViewSystemName))
                    {
                        // CloseProvider is stripped for children so that closing a child does not
                        // recursively try to close the provider that is closing it right now.
                        this.RawCloseView(childViewConfig.ViewSystemName, options & ~CloseOptions.CloseProvider);

                        // If any child refuses a requested close, the provider is left fully open,
                        // but children closed earlier in this loop stay closed.
                        if (this.RawIsViewOpen(childViewConfig.ViewSystemName))
                        {
                            // View wouldn't close, cancel provider closing.
                            return;
                        }
                    }
                }

                if (this.displayProviders.ContainsKey(viewSystemName))
                {
                    ((ILogicalDisplayProvider)viewInfo.View).DisplayClosedItself -= this.OnDisplayClosedItself;
                    this.displayProviders.Remove(viewSystemName);
                }
            }

            /* Security net: When the display was not set intentionally to non-removable,
             * there is no other way to close it - unless options say we force it. */
            if (viewInfo.Display != null
                && !viewInfo.Display.IsPermanent
                && ((options & CloseOptions.RequestCloseView) != 0))
            {
                viewInfo.CloseView(options);

                return;
            }
            // From here on the close is unconditional, whatever the caller asked for: the display
            // is closed and the view disconnected.
            options &= ~CloseOptions.RequestCloseView;
            options |= CloseOptions.CloseDisplay | CloseOptions.Disconnect;

            /* Remove the view from the ViewManager's views if there are still any. */
            if (viewInfo.Display != null && this.displayUsers.ContainsKey(viewInfo.Display))
            {
                this.displayUsers.Remove(viewInfo.Display);
            }

            // The entry is removed before CloseView runs, so IsViewModelUsed below does not count
            // this view itself. Reentrant calls during closing also see the view as already gone.
            this.viewInfos.Remove(viewSystemName);

            /* Finally close. */
            try
            {
                viewInfo.CloseView(options);
            }
            finally
            {
                /* Disconnect Model if it remains unused. */
                if ((options & CloseOptions.Disconnect) != 0 && !this.IsViewModelUsed(viewInfo.ViewModel))
                {
                    this.trace.WriteLine(TraceEventType.Verbose, "ViewManager: Disconnecting ViewModel \"{0}\" ...", viewInfo.ViewModel.GetType().Name);
                    viewInfo.ViewModel.Disconnect();
                }

                /* Close provider if there are no views left. */
                if ((options & CloseOptions.CloseProvider) != 0 && configuration.HasDisplayProvider)
                {
                    // The provider is closed only if none of its child views remain open, and it
                    // is closed with the same options.
                    this.CheckCloseProviderView(configuration.DisplayProvider, options);
                }
            }
        }

        /// <summary>
        /// Checks if the provider still has open child views. Closes it it hasn't.
        /// </summary>
        /// <param name="providerView">System name of the provider.</param>
        /// <param name="options">The options.</param>
        private void CheckCloseProviderView(string providerView, CloseOptions options)
        {
            // This indexer throws KeyNotFoundException if the provider is no longer in viewInfos.
            // That can happen if it was closed earlier in the same cascade.
            var childViews = this.viewInfos[providerView].Configuration.ChildViews;
            foreach (ViewConfig childView in childViews)
            {
                if (this.RawIsViewOpen(childView.ViewSystemName))
                {
                    return;
                }
            }

            this.RawCloseView(providerView, options);
        }

        private bool RawIsViewOpen(string viewSystemName)
        {
            // A view counts as open only when it is both registered and connected. Registration
            // alone, for example during a failed open, is not enough.
            return this.viewInfos.ContainsKey(viewSystemName) && this.viewInfos[viewSystemName].IsViewConnected;
        }

        private bool RawCanOpenView(ViewConfig config)
        {
            if (this.isTerminating)
            {
                return false;
            }

            if (this.RawIsViewOpen(config.ViewSystemName))
            {
                return true;
            }

            // If the provider is not open, only the provider's openability is checked. The child's
            // own display cannot be resolved until the provider exists.
            if (config.HasDisplayProvider && !this.RawIsViewOpen(config.DisplayProvider))
            {
                ViewConfig providerConfig = this.RawGetViewConfiguration(config.DisplayProvider);

                return this.RawCanOpenView(providerConfig);
            }

            LogicalDisplay display = this.RawGetDisplay(config);

            if (display == null)
            {
                // Display not available => cannot open view.
                return false;
            }

            if (!this.displayUsers.ContainsKey(display))
            {
                // If the display is available and for the view, open it is possible.
                return true;
            }

            // Check whether the current view on the display can be closed.
            string currentViewName = this.displayUsers[display];

            return this.RawCanCloseView(currentViewName);
        }

        private bool RawCanCloseView(string viewSystemName)
        {
            if (!this.viewInfos.ContainsKey(viewSystemName))
            {
                // Unknown or closed views never block anything. This also covers children that
                // were never opened.
                return true; // View isn't open => Possible to close ;-)
            }
            ViewInfo viewInfo = this.viewInfos[viewSystemName];

            if ((viewInfo.View != null) && (!viewInfo.View.CanDisconnect))
            {
                return false; // view can't shut down ;-)
            }

            ViewConfig configuration = this.RawGetViewConfiguration(viewSystemName);

            if (!configuration.HasChildViews)
            {
                return true; // no child views => We are done.
            }

            /// @PRQA S 3200 1
            foreach (ViewConfig childViewConfig in configuration.ChildViews)
            {
                // A provider can close only if every configured child, recursively, can
                // disconnect.
                if (!this.RawCanCloseView(childViewConfig.ViewSystemName))
                {
                    return false;
                }
            }

            return true;
        }

        private LogicalDisplay RawGetDisplay(ViewConfig configuration)
        {
            ILogicalDisplayProvider displayProvider = this.RawGetDisplayProvider(configuration);

            if (displayProvider == null)
            {
                return null;
            }

            return this.RawGetDisplay(configuration, displayProvider);
        }

        private LogicalDisplay RawGetDisplay(ViewConfig configuration, ILogicalDisplayProvider provider)
        {
            LogicalDisplay display = provider.GetDisplay(configuration.DisplayID);

            if (display == null)
            {
                throw new KeyNotFoundException(string.Format("The display \"{0}\" is not available.", configuration.DisplayID));
            }

            return display;
        }

        private ILogicalDisplayProvider RawGetDisplayProvider(ViewConfig configuration)
        {	
            ILogicalDisplayProvider displayProvider = null;

            if (!configuration.HasDisplayProvider)
            {
                // Top level view => use the main display provider
                displayProvider = this.MainDisplayProvider;
            }
            else
            {
                string displayProviderName = configuration.DisplayProvider;

                if (this.RawIsViewOpen(displayProviderName))
                {
                    displayProvider = this.viewInfos[displayProviderName].View as ILogicalDisplayProvider;

                    if (displayProvider == null)
                    {
                        throw new InvalidOperationException(
                            string.Format("ViewManager: View \"{0}\" is not a LogicalDisplayProvider.", displayProviderName));
                    }
                }
            }

            return displayProvider;
        }

        private bool IsViewModelUsed(IViewModel viewModel)
        {
            /// @PRQA S 3200 1
            foreach (ViewInfo info in this.viewInfos.Values)
            {
                if (info.ViewModel == viewModel)
                {
                    return true;
                }
            }

            return false;
        }

        private IViewModel GetViewModel(string viewModelName)
        {
            /* Get the component. */
            IComponent component = this.ComponentFramework.GetComponent(viewModelName);

            if (component == null)
            {
                throw new InvalidConfigFileException(string.Format("The component \"{0}\" cannot be found.", viewModelName));
            }

            /* Cast it to a View Model. */
            IViewModel viewModel = component as IViewModel;

            if (viewModel == null)
            {
                throw new InvalidSyritiaComponentException(string.Format("Component \"{0}\" does not implement IViewModel.", viewModelName));
            }

            return viewModel;
        }

        private void BuildViewConfigurationMap()
        {
            this.viewConfigurationMap = new Dictionary<string, ViewConfig>();
            var childViews = new List<ViewConfig>();

            /// @PRQA S 3200 1
            foreach (ViewConfig viewConfig in this.AllViewConfigurations)
            {
                // View system names must be unique across all configuration files.
                if (this.viewConfigurationMap.ContainsKey(viewConfig.ViewSystemName))
                {
                    throw new InvalidConfigFileException(string.Format("Duplicate configuration for view \"{0}\".", viewConfig.ViewSystemName));
                }

                this.viewConfigurationMap[viewConfig.ViewSystemName] = viewConfig;

                if (viewConfig.HasDisplayProvider)
                {
                    childViews.Add(viewConfig);
                }
            }

            /* Build the child view relations. */
            foreach (var childViewConfiguration in childViews)
            {
                string displayProviderSystemName = childViewConfiguration.DisplayProvider;

                if (!this.viewConfigurationMap.ContainsKey(displayProviderSystemName))
                {
                    throw new InvalidConfigFileException(
                        string.Format("Display provider \"{0}\" can not be found.", displayProviderSystemName));
                }

                // Child views are attached in configuration order. RawOpenView and RawCloseView
                // depend on that order.
                this.viewConfigurationMap[displayProviderSystemName].AddChildView(childViewConfiguration);
            }
        }

        private void BuildDisplayMappings()
        {
            this.mappingsByCategory = new Dictionary<string, DisplayMappingCollection>();

            /// @PRQA S 3200 1
            foreach (ViewConfig viewConfig in this.AllViewConfigurations)
            {
                string viewSystemName = viewConfig.ViewSystemName;

                if (viewConfig.Mappings != null)
                {
                    foreach (var mappingConfig in viewConfig.Mappings)
                    {
                        if (!this.mappingsByCategory.ContainsKey(mappingConfig.Category))
                        {
                            this.mappingsByCategory[mappingConfig.Category] = new DisplayMappingCollection();
                        }

                        var mapping = new DisplayMapping(mappingConfig.Category, viewSystemName, mappingConfig.Target);

                        this.mappingsByCategory[mappingConfig.Category].Add(mapping);
                    }
                }
            }
        }

        private void UpdateAllViewCaptions()
        {
            foreach (ViewInfo viewInfo in this.viewInfos.Values)
            {
                viewInfo.UpdateViewCaption();
            }
        }

        private IDialogService DialogService
        {
            get
            {
                if (this.dialogService == null)
                {
                    this.dialogService = this.GetService(typeof(IDialogService)) as IDialogService;

                    if (this.dialogService == null)
                    {
                        throw new ServiceNotFoundException("IDialogService");
                    }
                }

                return this.dialogService;
            }
        }

        /// <summary>
        /// Tells the user that the view model has refused the connections, including
        /// open error message of HMI.
        /// </summary>
        private void HandleConnectionRefused(string viewSystemName, ConnectionRefusedException exception)
        {
            TraceSourceFactory.GetSource(PredefinedTraceSource.SmartHMI).WriteException(exception, false);

            ViewConfig viewConfig = this.RawGetViewConfiguration(viewSystemName);

            string plugInName = "PlugIn";

            if (!string.IsNullOrEmpty(viewConfig.Caption))
            {
                if (exception.Resolver != null)
                {
                    plugInName = exception.Resolver.GetString(this, viewConfig.Caption);
                }
                else
                {
                    plugInName = this.Resources.GetString(this, viewConfig.Caption);
                }
            }

            string message = string.Format(this.Resources.GetString(this, "Common#ConnectionRefusedTitle"), plugInName);

            // The localized title is passed as the message box caption, with a null resolver. The
            // exception text is the body.
            this.DialogService.ModalMessageBox(null, message, MessageBoxSymbol.Error, MessageBoxButtons.Ok, exception.Message);
        }

        private void FireDisplayEvent(EventHandler<DisplayEventArgs> displayEvent, ViewInfo viewInfo)
        {
            if (displayEvent != null)
            {
                DisplaySource source = viewInfo.Configuration.DisplaySource;
                displayEvent(this, new DisplayEventArgs(source));
            }
        }

        private void TraceViewOperation(string operation, ViewInfo viewInfo, string viewSystemName)
        {
            if (viewInfo?.Display == null)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(viewSystemName))
            {
                return;
            }

            // Soft key bar views are left out of the operational log.
            if (viewSystemName.Contains("SoftkeyBar"))
            {
                return;
            }

            // The display's content ID is added in brackets only when it differs from the view
            // name, for example "Opened Main (Editor)".
            this.operationalTrace.TraceInformation("{0} {1} {2}", operation, viewSystemName, (!string.IsNullOrWhiteSpace(viewInfo.Display.ContentID) && (viewSystemName != viewInfo.Display.ContentID)) ? "(" + viewInfo.Display.ContentID + ")" : string.Empty);
        }

        private void OnDisplayClosedItself(object sender, DisplayClosedItselfEventArgs e)
        {
            // Displays not claimed by a view are ignored. The view on the display is closed
            // forcibly, because the display has already gone. Its provider is also closed only
            // when the event asks for it.
            if (this.displayUsers.ContainsKey(e.Display))
            {
                CloseOptions closeOptions = CloseOptions.CloseDisplay | CloseOptions.Disconnect;
                if (e.CloseProvider)
                {
                    closeOptions |= CloseOptions.CloseProvider;
                }

                this.RawCloseView(this.displayUsers[e.Display], closeOptions);
            }
        }

        protected override void OnCultureChanged(object sender, CultureChangedEventArgs e)
        {
            this.UpdateAllViewCaptions();
        }

        #endregion

        #region Commands

        /// @PRQA S 1060 1
        public override System.Collections.IEnumerable Commands
        {
            get
            {
                // A new set of command objects is created on each access.
                return new Command[]
                    {
                        new OpenViewCommand(this),
                        new CloseViewCommand(this),
                        new ToggleViewCommand(this)
                    };
            }
        }
		 #endregion

        #region More private data

        /// <summary>
        /// Explicitly selected display provider.
        /// </summary>
        private ILogicalDisplayProvider expicitDisplayProvider;

        /// <summary>
        /// All view configurations known to the ViewManager.
        /// </summary>
        private ViewConfig[] allViewConfigurations;

        /// <summary>
        /// A dialog service used for displaying messages to the user.
        /// </summary>
        private IDialogService dialogService;

        /// <summary>
        /// Maps view system names to view configurations.
        /// </summary>
        private Dictionary<string, ViewConfig> viewConfigurationMap;

        /// <summary>
        /// Indicates wether the empty display handling method has been activated.
        /// </summary>
        private bool handleEmptyDisplaysLaunched = false;

        /// <summary>
        /// Display mappings per category.
        /// </summary>
        private Dictionary<string, DisplayMappingCollection> mappingsByCategory;

        /// <summary>
        /// All empty commands shared by all views without commands.
        /// </summary>
        private static CommandCall[] emptyCommandCalls = new CommandCall[0];

        /// <summary>
        /// Flag indicating wether we are in the process of terminating the view manager.
        /// If so, display provider events and other things are ignored.
        /// </summary>
        private bool isTerminating = false;

        /// <summary>
        /// Display for Mainview
        /// </summary>
        private ILogicalDisplayProvider mainDisplayProvider;

        #endregion
    }
}
