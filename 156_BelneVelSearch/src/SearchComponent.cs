/*
 * Provides the global Edit.Find and Edit.Replace commands and keeps a registry of search providers
 * keyed by id. Once the component framework reports that startup is complete, the providers named
 * in the BelneVel.Search.SearchProviders configuration are loaded and registered. Handlers for
 * transformation, object store and solution events are attached at the same point. Find or Replace
 * opens a single modeless search window filled with the available providers that support the
 * requested mode, or reactivates the window already open. Paths of removed external files are
 * passed to the search results view model; during a transformation they are buffered and flushed
 * when it finishes, and closing the solution disposes that view model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.AtomsServices.Interfaces.Search;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Logging;
using BelneVel.Search.Goto;
using BelneVel.Search.SearchResults;
using BelneVel.TransformationService;
using Container = BelneVel.CoreUtil.DependencyInjection.Container;

namespace BelneVel.Search
{
    /// <summary>
    ///     Component for file search.
    /// </summary>
    public class SearchComponent : SyritiaComponent, ISearchManager
    {
        #region Fields
        private IAtomsServices atomsServices;
        /// <summary>
        /// Archive folder paths of external files removed while a transformation runs; the list is
        /// created when a transformation starts and emptied when it finishes.
        /// </summary>
        private List<string> cachedDeletedFiles;
        /// <summary>
        /// Cached after the first successful lookup, so later Find commands in the IO mapping
        /// document skip the command manager.
        /// </summary>
        private CommandInfo connectionToolSearchCommand;
        private IOutputWindow logger;
        private IObjectStore objectStore;
        /// <summary>
        /// The one open search window, or null; the window's Closed handler resets it, so the next
        /// command builds a new window.
        /// </summary>
        private SearchWindow searchWindow;
        /// <summary>
        /// True between transformation start and finish, which makes ObjectStoreChanged buffer
        /// removed paths instead of updating the views.
        /// </summary>
        private bool suppressUpdate;
        private ITransformationService transformationService;
        private IUIFramework2 uiFramework2;
        private IWorkspaceManagement workspaceManagement;
        #endregion

        #region Properties

        /// <summary>
        /// Both commands are built again on each enumeration, and their enabled state depends on
        /// the providers registered when it is queried.
        /// </summary>
        public override IEnumerable Commands
        {
            get
            {
                var searchCommand = new GlobalSyritiaCommand(
                    "Edit.Find",
                    SearchCommand,
                    AnySearchableProviderAvailable
                );

                var replaceCommand = new GlobalSyritiaCommand(
                    "Edit.Replace",
                    ReplaceCommand,
                    AnyReplaceableProviderAvailable
                );

                yield return searchCommand;
                yield return replaceCommand;
            }
        }

        public GotoManager GotoManager { get; set; }

        public System.Windows.Forms.IWin32Window Mainwindow
        {
            // The UI parent is cast to a Windows Forms form, so a parent of another type throws;
            // the form's owner is preferred when it has one.
            get { return ((System.Windows.Forms.Form) UIFramework.UIParent).Owner ?? (System.Windows.Forms.Form) UIFramework.UIParent; }
        }

        public IObjectStore ObjectStore
        {
            // Services are resolved once and cached, but a null result is looked up again on every
            // access until one is found.
            get { return objectStore ?? (objectStore = GetService(typeof(IObjectStore)) as IObjectStore); }
        }

        /// <summary>
        /// Null until Initialize runs, so AddSearchProvider and the command state checks need
        /// Initialize to have been called first.
        /// </summary>
        public Dictionary<string, ISearchProvider> Providers { get; private set; }

        public IOutputWindow TraceLogger
        {
            get { return logger ?? (logger = OutputWindow.GetInstance("BelneVel.Search")); }
        }

        public ITransformationService TransformationService
        {
            get
            {
                return transformationService ??
                       (transformationService = GetService(typeof(ITransformationService)) as ITransformationService);
            }
        }

        public IUIFramework2 UIFramework
        {
            get { return uiFramework2 ?? (uiFramework2 = GetService(typeof(IUIFramework2)) as IUIFramework2); }
        }

        internal IAtomsServices AtomsServices
        {
            get
            {
                return atomsServices ??
                       (atomsServices = GetService(typeof(IAtomsServices)) as IAtomsServices);
            }
        }

        internal IWorkspaceManagement WorkspaceManagement
        {
            get
            {
                // Unlike the other service properties this uses a direct cast, so a service of the
                // wrong type throws instead of yielding null.
                return workspaceManagement ??
                       (workspaceManagement =
                           (IWorkspaceManagement) GetService(typeof(IWorkspaceManagement)));
            }
        }
        #endregion
        #region Public methods

        /// <summary>
        /// Rejects null providers, providers with null search options and duplicate ids; the first
        /// provider registered under an id is kept.
        /// </summary>
        public void AddSearchProvider([NotNull] ISearchProvider provider)
        {
            if (provider == null)
                throw new ArgumentNullException("provider");

            if (provider.SearchOptions == null)
                throw new ArgumentException("Provider must not return null for its SearchOptions");

            if (Providers.ContainsKey(provider.Id))
                throw new ArgumentException("A provider with the same id is already registered at this search manager");

            Providers.Add(provider.Id, provider);
        }

        public void RemoveSearchProvider(ISearchProvider provider)
        {
            // Removal goes by id, so whichever provider is registered under that id is removed,
            // not only this instance.
            if (Providers.ContainsKey(provider.Id))
                Providers.Remove(provider.Id);
        }

        public IEnumerable<ISearchResult> Search(string searchText)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<ISearchResult> Search(string searchText, int startOffset)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region Component members
        public override void Initialize()
        {
            // Only the registry is created here; provider loading and event wiring wait until the
            // framework raises StartupCompleted.
            Providers = new Dictionary<string, ISearchProvider>();
            ComponentFramework.StartupCompleted += OnStartupCompleted;
        }
        #endregion

        /// <summary>
        /// Assign a parent to a WPF Windows in order to get parenting curable 
        /// (e.g. minimize programming environment and search window is also minimized)
        /// </summary>
        /// <param name="window">The WPF window whose parent shall be set.</param>
        /// <param name="owner">The parent to use.</param>
        private static void SetOwner(Window window, System.Windows.Forms.IWin32Window owner)
        {
            // Assigning the Win32 handle through WindowInteropHelper gives the WPF window a
            // Windows Forms owner.
            var helder = new WindowInteropHelper(window)
            {
                Owner = owner.Handle
            };
        }

        #region Private members
        private void CloseSearchViews()
        {
            var searchResultsViewModel = GetSearchResultsViewModel();
            if (searchResultsViewModel != null)
            {
                searchResultsViewModel.Dispose();
            }
        }

        private CommandStates AnySearchableProviderAvailable(object context, object[] parameters)
        {
            // Enabled when at least one available provider has non-null options with CanSearch
            // set; with no registered providers the command is disabled.
            return Providers.Values.Any(
                provider => provider.IsAvailable && provider.SearchOptions != null && provider.SearchOptions.CanSearch)
                ? CommandStates.Enabled
                : CommandStates.Disabled;
        }

        private CommandStates AnyReplaceableProviderAvailable(object context, object[] parameters)
        {
            // Same rule as the search check, but it tests CanReplace, so Replace can be disabled
            // while Find is enabled.
            return Providers.Values.Any(
                provider => provider.IsAvailable && provider.SearchOptions != null && provider.SearchOptions.CanReplace)
                ? CommandStates.Enabled
                : CommandStates.Disabled;
        }

        private IEnumerable<ISearchProvider> GetAvailableSearchProviders()
        {
            // The query is lazy and orders providers by descending Priority, so availability is
            // checked only when PerformSearch enumerates it to build a new window.
            return
                Providers.Values.Where(provider => provider.IsAvailable)
                    .OrderByDescending(provider => provider.Priority);
        }

        private SearchResultsViewModel GetSearchResultsViewModel()
        {
            // Walks from the control bar frame to its element host, the hosted view and that
            // view's DataContext; any missing link gives null.
            IControlBarFrame2 frame = UIFramework.ControlBarFrameDictionary["SearchResults"];
            if (frame == null)
                return null;

            var searchView = frame.Control as SearchResultElementHost;
            if (searchView == null)
                return null;

            var searchResultView = searchView.Child as SearchResultView;
            return searchResultView?.DataContext as SearchResultsViewModel;
        }

        private void ObjectStoreChanged(object sender, ObjectStoreChangeEventArgs e)
        {
            var archiveFolderPaths = new List<string>();
            // Only removed domain objects that are external files count. Two files removed during
            // a transformation both go to cachedDeletedFiles and nothing updates now; outside a
            // transformation their paths are sent to UpdateSearchViews through
            // TheApplication.Synchronize.
            foreach (IDomainObject domainObject in e.RemovedDomainObjects)
            {
                var file = domainObject as IExternalFile;
                if (file == null)
                    continue;

                if (suppressUpdate)
                    cachedDeletedFiles.Add(file.ArchiveFolderPath);
                else
                    archiveFolderPaths.Add(file.ArchiveFolderPath);
            }

            if (suppressUpdate)
                return;

            TheApplication.Synchronize(UpdateSearchViews, archiveFolderPaths);
        }

        private void OnSolutionClosed( object sender, EventArgs eventArgs)
        {
            CloseSearchViews();
        }

        private void OnStartupCompleted(object sender, EventArgs eventArgs)
        {
            LoadSearchProviders();

            // Transformation events are wired only when that service exists, while ObjectStore is
            // used without a check, so a missing object store throws here.
            if (TransformationService != null)
            {
                TransformationService.TransformationStarted += OnTransformationStarted;
                TransformationService.TransformationFinished += OnTransformationFinished;
            }

            ObjectStore.ObjectStoreChanged += ObjectStoreChanged;
            ObjectStore.Solution.SolutionClosed += OnSolutionClosed;
        }

        private void OnTransformationFinished(object sender, EventArgs e)
        {
            // Flushes the paths buffered during the transformation to the results view and then
            // empties the buffer; this relies on OnTransformationStarted having created the list.
            suppressUpdate = false;
            TheApplication.Synchronize(UpdateSearchViews, cachedDeletedFiles);
            cachedDeletedFiles.Clear();
        }

        private void OnTransformationStarted(object sender, EventArgs e)
        {
            suppressUpdate = true;
            // A fresh list for each transformation drops any paths left over from an earlier run.
            cachedDeletedFiles = new List<string>();
        }

        private void PerformSearch(bool replaceMode)
        {
            var availableProviders = GetAvailableSearchProviders();

            // An open window only switches its mode, fills an empty search text from the selected
            // provider's initial text and is activated. Its provider list is not rebuilt, so it
            // keeps the providers chosen when it was created.
            if (searchWindow != null)
            {
                var dataContext = searchWindow.DataContext as SearchWindowViewModel;
                if (dataContext != null)
                {
                    dataContext.ReplaceMode = replaceMode;
                    if (string.IsNullOrEmpty(dataContext.SearchText))
                    {
                        dataContext.SearchText = dataContext.SelectedProvider != null ?
                            dataContext.SelectedProvider.InitialSearchText : string.Empty;
                    }
                }

                searchWindow.Activate();
                return;
            }

            // Create new dialog
            searchWindow = new SearchWindow(
                UIFramework,
                replaceMode,
                RefocusSearchWindow
                );
            foreach (var provider in availableProviders)
            {
                // Providers without the capability for the requested mode are skipped; in Replace
                // mode, a provider with CanSearch true but CanReplace false is left out.
                if (replaceMode && !provider.SearchOptions.CanReplace)
                    continue;

                if (!replaceMode && !provider.SearchOptions.CanSearch)
                    continue;

                searchWindow.AddSearchProvider(provider);
            }

            // The owner is set before Show, so the window already has its Win32 parent when it
            // first appears.
            SetOwner(searchWindow, Mainwindow);

            // Support keyboard interop for the search box control which is hosted within an WindowsFormsHost1 control
            ElementHost.EnableModelessKeyboardInterop(searchWindow);

            // Clearing the field on close makes the next Find or Replace build a new window
            // instead of activating a closed one.
            searchWindow.Closed += (s, args) => searchWindow = null;
            searchWindow.Show();

            // After Show the initial text comes from the provider Show selected (the first listed
            // if none was), or is empty when there is none.
            var initialProviderViewModel = searchWindow.DataContext as SearchWindowViewModel;
            if (initialProviderViewModel != null)
            {
                initialProviderViewModel.SearchText = initialProviderViewModel.SelectedProvider != null
                    ? initialProviderViewModel.SelectedProvider.InitialSearchText
                    : string.Empty;
            }
        }

        /// <summary>
        /// Passed to the window as its refocus callback. It briefly focuses the current editor
        /// control, WPF or Windows Forms, and then the search window again; it does nothing when
        /// the window is gone or hidden.
        /// </summary>
        private void RefocusSearchWindow()
        {
            if (searchWindow == null || !searchWindow.IsVisible)
                return;

            var editor = UIFramework.CurrentEditor;
            if (editor != null)
            {
                var editorControl = editor.Control as Control;
                editorControl?.Focus();

                var winForm = editor.Control as System.Windows.Forms.Control;
                winForm?.Focus();
            }
            searchWindow.Focus();
        }

        private void ReplaceCommand(object context, object[] parameters)
        {
            PerformSearch(true);
        }

        private void SearchCommand(object context, object[] parameters)
        {
            // In the IO mapping document, Find is handed to the ConnectionTool.SearchText command
            // when that command exists; otherwise, and in any other window, the normal search
            // window opens.
            if (UIFramework.FocusedFrameworkWindow.WindowContext == "IOMappingDocument")
            {
                if (connectionToolSearchCommand != null)
                {
                    connectionToolSearchCommand.Command.Execute("IOMappingDocument", parameters);
                    return;
                }

                var commandManager = GetService(typeof(ISyritiaCommandManager)) as ISyritiaCommandManager;
                if (commandManager != null && commandManager.Contains("ConnectionTool.SearchText"))
                {
                    connectionToolSearchCommand = commandManager.GetCommandInfo("ConnectionTool.SearchText");
                    connectionToolSearchCommand?.Command.Execute("IOMappingDocument", parameters);
                    return;
                }
            }
            PerformSearch(false);
        }

        private void UpdateSearchViews(IEnumerable<string> paths)
        {
            // Without a results view there is nothing to update, so the removed paths are dropped.
            var searchResultsViewModel = GetSearchResultsViewModel();
            if (searchResultsViewModel == null)
                return;

            searchResultsViewModel.UpdateDeletedFiles(paths);
        }

        private void LoadSearchProviders()
        {
            // Each loaded provider goes through AddSearchProvider, so a provider with null options
            // or a repeated id throws and stops the loading of the rest.
            var container = new Container(ComponentFramework);
            // A missing or differently typed section falls back to an empty array and registers no
            // providers.
            var searchProviderConfigurations =
                ConfigurationService.ReadConfiguration(
                    "BelneVel.Search.SearchProviders") as SearchProviderConfiguration[] ??
                new SearchProviderConfiguration[0];

            container.Register(TraceLogger);

            var typeLoader = container.Create<InterfaceLoader>();
            IEnumerable<ISearchProvider> providers = typeLoader.LoadTypes<ISearchProvider>(
                    searchProviderConfigurations.Select(c => c.Type));

            foreach (var searchProvider in providers)
            {
                AddSearchProvider(searchProvider);
            }
        }
        #endregion
    }
}
