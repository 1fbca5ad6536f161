/*
 * Coordinates drop-down menus with the view manager. Root view models are created once per menu
 * name and cached in displayableMenus, while openMenus records which of them a view is currently
 * showing and under which view name; the internal Can/Toggle/Open/Close methods consult both, and
 * Commands supplies toggle, open and close commands built on this model. An "OpenMenu" lock state,
 * fetched after startup completes, blocks opening and closes every shown menu when it becomes
 * locked. A dispatcher timer refreshes the shown menus' states while the application is idle, and
 * a change of menu definitions closes all menu views and empties the cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Threading;

using Syritia.Components;

using BelneVel.Common.ApplicationServices.LockState;
using BelneVel.Common.ApplicationServices.ViewManager;
using BelneVel.Common.Attributes;
using BelneVel.Common.Configuration;
using BelneVel.Common.Tracing;

using BelneVel.Common.ViewModel;

namespace BelneVel.Common.ApplicationServices.Menu.Implementation
{
    public class MenuViewModel : ViewModelBase
    {

        #region Constants

        private const string defaultViewName = "Menu";

        #endregion



        private PrettyTraceSource trace =
            TraceSourceFactory.GetSource(PredefinedTraceSource.UserAuthorization);

        /// <summary>
        /// Maps each menu name to its cached root model; the entry survives closing, so a menu's
        /// history persists between openings.
        /// </summary>
        private Dictionary<string, MenuRootViewModelBase> displayableMenus =
            new Dictionary<string, MenuRootViewModelBase>();

        /// <summary>
        /// Maps each root model to the name of the view showing it; a model appears here at most
        /// once.
        /// </summary>
        private Dictionary<MenuRootViewModelBase, string> openMenus =
            new Dictionary<MenuRootViewModelBase, string>();


        private IMenuProvider? menuProvider;

        private IViewManager? viewManager;



        private const string openMenuLockStateName = "OpenMenu";
        private ILockState? openMenuLockState;


        /// <summary>
        /// Refresh period of the update timer, and also the threshold for the slow-update warning.
        /// </summary>
        private TimeSpan pollingInterval = TimeSpan.FromMilliseconds(200);
        private DispatcherTimer updateTimer;
        private bool warnedUpdateTooLong;




        public MenuViewModel()
        {
            // This constructor overload starts the timer right away; ticks are queued at
            // ApplicationIdle priority on the creating thread's dispatcher.
            updateTimer = new DispatcherTimer(
                pollingInterval,
                DispatcherPriority.ApplicationIdle,
                OnUpdateTimer,
                Dispatcher.CurrentDispatcher);
        }


        public override void Initialize()
        {
            base.Initialize();

            // Only event subscriptions happen here; services are resolved later or lazily.
            ComponentFramework.StartupCompleted += ComponentFramework_StartupCompleted;
            ComponentFramework.Terminating += ComponentFramework_Terminating;
        }


        public MenuRootViewModelBase OpenMenuRootViewModel(
            Type rootModelType,
            string? viewSystemName,
            string? menuSystemName)
        {
            if (rootModelType == null) {
                throw new ArgumentNullException("rootModelType");
            }

            // Checked up front, so a wrong type fails with a clear message instead of a cast
            // failure in CreateRootViewModelInstance.
            if (!typeof(MenuRootViewModelBase).IsAssignableFrom(rootModelType)) {
                throw new ArgumentException(
                    $"The root model type '{rootModelType.FullName}'"
                    + " does not derive from MenuRootViewModelBase");
            }

            // Both names must be non-empty: the view name is recorded in openMenus, and the menu
            // name keys the cache.
            if (string.IsNullOrEmpty(viewSystemName)) {
                throw new ArgumentNullException("viewSystemName");
            }
            if (string.IsNullOrEmpty(menuSystemName)) {
                throw new ArgumentNullException("menuSystemName");
            }
            if (!MenuProvider.IsMenuDefined(menuSystemName)) {
                throw new ArgumentException(
                    $"The system name '{menuSystemName}' doesn't match an"
                    + " existing menu root.", nameof(menuSystemName));
            }

            MenuRootViewModelBase modelInstance;
            // The model is built once per menu name; a later call reuses it even when
            // rootModelType differs.
            if (!displayableMenus.ContainsKey(menuSystemName))
            {

                IMenuRoot menu = MenuProvider[menuSystemName];
                modelInstance = CreateRootViewModelInstance(rootModelType, menu);

                displayableMenus[menuSystemName] = modelInstance;

            } else {

                modelInstance = displayableMenus[menuSystemName];
            }

            // Refreshed on every open, so a reused model reflects the current enabled states.
            modelInstance.UpdateState();

            // A menu can be shown by only one view at a time.
            if (openMenus.ContainsKey(modelInstance)) {

                throw new InvalidOperationException(
                    $"The menu root model \"{modelInstance.Title}\" is already visualized"
                    + $" in the view \"{openMenus[modelInstance]}\"!");
            }
            openMenus[modelInstance] = viewSystemName;

            return modelInstance;
        }


        public void CloseMenuRootViewModel(MenuRootViewModelBase model)
        {
            if (model == null) {
                throw new ArgumentNullException("model");
            }

            // Only the view association is removed; the model stays cached for the next opening.
            openMenus.Remove(model);
        }


        #region Internal members

        internal PrettyTraceSource Trace
        {
            get { return trace; }
        }


        internal bool CanToggleMenu(string menuName, string? viewSystemName)
        {
            // E.g. for a menu shown in view "Menu", toggling is possible whenever that view can
            // close, whatever view name was given and even while locked.
            string? otherViewName = GetOpenMenuViewName(menuName);
            if (otherViewName != null) {
                return ViewManager.CanCloseView(otherViewName);
            }

            if (IsOpenMenuLocked) {
                return false;
            }
            // Empty or null view names fall back to "Menu".
            string viewName = !string.IsNullOrEmpty(viewSystemName)
                ? viewSystemName : defaultViewName;
            return ViewManager.CanOpenView(viewName);
        }


        internal void ToggleMenu(string menuName, string? viewSystemName)
        {
            string? otherViewName = GetOpenMenuViewName(menuName);
            if (otherViewName != null) {
                // Closing goes through the view that actually shows the menu, which may differ
                // from viewSystemName.
                ViewManager.CloseView(otherViewName);
            }

            else {
                // Opening is subject to the lock check in OpenMenu.
                OpenMenu(menuName, viewSystemName);
            }
        }


        /// <summary>
        /// A menu already shown counts as openable only into the view that shows it.
        /// </summary>
        internal bool CanOpenMenu(string menuName, string? viewSystemName)
        {
            string viewName = !string.IsNullOrEmpty(viewSystemName)
                ? viewSystemName : defaultViewName;

            if (IsOpenMenuLocked) {
                return false;
            }

            string? otherViewName = GetOpenMenuViewName(menuName);
            if (otherViewName != null) {
                return viewName == otherViewName;
            }

            return ViewManager.CanOpenView(viewName);
        }


        internal void OpenMenu(string menuName, string? viewSystemName)
        {
            // A locked state makes this a silent no-op rather than an error.
            if (IsOpenMenuLocked) {
                return;
            }

            string viewName = !string.IsNullOrEmpty(viewSystemName)
                ? viewSystemName : defaultViewName;
            // Whatever the target view currently shows is closed first, then the view is opened
            // with the menu name as its argument.
            if (ViewManager.IsViewOpen(viewName)) {
                ViewManager.CloseView(viewName);
            }
            ViewManager.OpenView(viewName, menuName);
        }


        internal bool CanCloseMenu(string menuName, string? viewSystemName)
        {
            string viewName = !string.IsNullOrEmpty(viewSystemName)
                ? viewSystemName : defaultViewName;

            // A shown menu can only be closed through its own view name.
            string? otherViewName = GetOpenMenuViewName(menuName);
            if (otherViewName != null) {
                return viewName == otherViewName;
            }

            return ViewManager.CanCloseView(viewName);
        }


        internal void CloseMenu(string menuName, string? viewSystemName)
        {
            string viewName = !string.IsNullOrEmpty(viewSystemName)
                ? viewSystemName : defaultViewName;
            // Closes the view whether or not it shows menuName; an already closed view is left
            // alone.
            if (ViewManager.IsViewOpen(viewName)) {
                ViewManager.CloseView(viewName);
            }
        }


        internal void CheckMenuName(string menuName)
        {
            // Unknown menus throw here; for a defined one, its display name resource key is then
            // checked as well.
            if (!MenuProvider.IsMenuDefined(menuName)) {
                throw new ArgumentException(
                    $"The menu \"{menuName}\" is not defined.");
            }
            ConfigurationHelpers.CheckStringProperty(
                MenuProvider[menuName], nameof(IMenuRoot.DisplayNameResourceKey));
        }


        internal void CheckMenuViewName(string viewSystemName)
        {
            string viewName = !string.IsNullOrEmpty(viewSystemName)
                ? viewSystemName : defaultViewName;

            // Empty names are checked as the default "Menu" view.
            if (!ViewManager.IsViewKnown(viewName)) {
                throw new ArgumentException(
                    $"The target view \"{viewName}\" for a menu is not defined.");
            }
        }

        #endregion



        #region Event handlers

        private void ComponentFramework_StartupCompleted(object sender, EventArgs e)
        {
            // Do this late so the component is available
            ILockStateProvider? lockStateProvider = GetService(typeof(ILockStateProvider))
                as ILockStateProvider;
            if (lockStateProvider == null) {
                throw new ServiceNotFoundException("ILockStateProvider");
            }

            // Created if no other component has asked for "OpenMenu" yet, so the lock state always
            // exists after startup.
            openMenuLockState = lockStateProvider.GetLockState(
                openMenuLockStateName, createIfUnknown: true);
            openMenuLockState.LockStateChanged += OnOpenMenuLockStateChanged;
        }


        private void ComponentFramework_Terminating(object sender, CancelEventArgs e)
        {
            // Unsubscribing and clearing makes IsOpenMenuLocked false from now on.
            if (openMenuLockState != null)
            {
                openMenuLockState.LockStateChanged -= OnOpenMenuLockStateChanged;
                openMenuLockState = null;
            }

            // Only unsubscribes if the provider was ever resolved; a later MenuProvider access
            // would resolve it and subscribe again.
            if (menuProvider != null)
            {
                menuProvider.MenusChanged -= OnMenusChanged;
                menuProvider = null;
            }
        }


        private void OnMenusChanged(object sender, EventArgs e)
        {
            // All known menus might be invalid, force reinitialization asap
            // The command states should be unbound by closing their views
            foreach (string menuViewName in openMenus.Values.ToArray()) {
                // Iterates a snapshot, so the loop is not disturbed if closing a view removes its
                // entry from openMenus.
                ViewManager.ForceCloseView(menuViewName);
            }

            // Cached models refer to the old definitions; the next open builds fresh ones.
            displayableMenus.Clear();
        }


        private void OnOpenMenuLockStateChanged(object sender, EventArgs e)
        {
            // Acts only when the state becomes locked while a menu is shown; unlocking reopens
            // nothing.
            if (openMenuLockState.IsLocked && openMenus.Count > 0)
            {
                // Copied first for the same reason as in OnMenusChanged.
                string[] menuViewNames = new string[openMenus.Count];
                openMenus.Values.CopyTo(menuViewNames, 0);
                foreach (string menuViewName in menuViewNames) {
                    ViewManager.CloseView(menuViewName);
                }
            }
        }


        private void OnUpdateTimer(object sender, EventArgs e)
        {
            // Idle ticks with no shown menu do no work.
            if (openMenus.Count > 0)
            {
                DateTime updateStart = DateTime.Now;
                UpdateOpenMenuStates();

                // The warning is logged once per instance; e.g. an update taking 250 ms against
                // the 200 ms interval logs it, and later slow updates stay silent.
                if (!warnedUpdateTooLong)
                {
                    TimeSpan updateDuration = DateTime.Now - updateStart;
                    if (updateDuration > pollingInterval) {
                        trace.WriteLine(
                            TraceEventType.Warning,
                            "MenuViewModel: Updating menu states took {0}"
                            + " which is longer than the polling interval of {1}!",
                            updateDuration, pollingInterval);
                        warnedUpdateTooLong = true;
                    }
                }
            }
        }

        #endregion



        private MenuRootViewModelBase CreateRootViewModelInstance(Type modelType, IMenuRoot root)
        {
            // The model type must have a constructor taking (MenuViewModel, IMenuRoot), as
            // DropDownMenuRootViewModel does; it is found by reflection in the type's own
            // assembly.
            object[] parameters = new object[] { this, root };
            return (MenuRootViewModelBase)modelType.Assembly.CreateInstance(
                modelType.FullName,
                ignoreCase: false,
                BindingFlags.CreateInstance,
                binder: null,
                parameters,
                culture: null,
                null)!;
        }


        private void UpdateOpenMenuStates()
        {
            // Only shown menus are refreshed; cached but closed models keep stale states until
            // their next opening.
            foreach (MenuRootViewModelBase menuModel in openMenus.Keys) {
                menuModel.UpdateState();
            }
        }


        #region Helpers

        private bool IsOpenMenuLocked
        {
            // False before StartupCompleted and after Terminating, when no lock state is held.
            get { return openMenuLockState != null && openMenuLockState.IsLocked; }
        }


        /// <summary>
        /// Returns null when the menu has no cached model or its model is not shown.
        /// </summary>
        private string? GetOpenMenuViewName(string menuName)
        {
            if (displayableMenus.ContainsKey(menuName)) {

                MenuRootViewModelBase menuRoot = displayableMenus[menuName];
                if (openMenus.ContainsKey(menuRoot)) {
                    return openMenus[menuRoot];
                }
            }

            return null;
        }


        private IMenuProvider MenuProvider
        {
            get
            {
                // Resolved on first use; the MenusChanged subscription is added once, together
                // with the resolution.
                if (menuProvider == null)
                {
                    menuProvider = GetService(typeof(IMenuProvider)) as IMenuProvider;
                    if (menuProvider == null) {
                        throw new ServiceNotFoundException("IMenuProvider");
                    }

                    menuProvider.MenusChanged += OnMenusChanged;
                }

                return menuProvider;
            }
        }


        private IViewManager ViewManager
        {
            get
            {
                // Resolved on first use; while the service is missing, every access throws.
                if (viewManager == null)
                {
                    viewManager = GetService(typeof(IViewManager))
                        as IViewManager;
                    if (viewManager == null) {
                        throw new ServiceNotFoundException("IViewManager");
                    }
                }

                return viewManager;
            }
        }


        public override IEnumerable Commands
        {
            get {
                // Returns a fresh set of command objects on every read.
                return new Command[]
                {
                    new ToggleMenuCommand(this),
                    new OpenMenuCommand(this),
                    new CloseMenuCommand(this),
                };
            }
        }

        #endregion

    }

}
