/*
 * Acts as the menu service. Once component startup has completed, it reads every configured
 * MenuRoot, folds roots that share a SystemName into one, resolves includes through
 * MenuRoot.Merge, and sorts each tree. It then serves the roots by name. When the user
 * configuration file changes, it reads and checks the configuration again and raises MenusChanged,
 * or puts the previous set of roots back if any of that throws. Culture changes refresh the
 * localized text across all roots. Roots and their elements reach back to this provider for
 * tracing, the global state provider and looking up included menus.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Syritia.Components;
using Syritia.Components.Design;

using BelneVel.Common.ApplicationServices.Base.Implementation;
using BelneVel.Common.ApplicationServices.Configuration;
using BelneVel.Common.ApplicationServices.GlobalState;
using BelneVel.Common.ApplicationServices.SystemEvents;
using BelneVel.Common.Configuration;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.Startup;
using BelneVel.Common.Tracing;

namespace BelneVel.Common.ApplicationServices.Menu.Implementation
{
    /// <summary>
    /// The menu provider exposes all menu structures that are configured in the config file
    /// </summary>
    [SyritiaComponentService(typeof(IMenuProvider))]
    public class MenuProviderImpl : ResourceAwareComponent, IMenuProvider
    {
        private readonly PrettyTraceSource trace = TraceSourceFactory.GetSource(PredefinedTraceSource.Menu);

        /// <summary>
        /// Maps SystemName to root. It stays null until the first ReadConfiguration, and each read
        /// replaces the whole dictionary.
        /// </summary>
        private Dictionary<string, MenuRoot> menuRoots;

        private IGlobalStateProvider globalStateProvider;
        private IFileSystemEvents fileSystemEvents;

        /// <summary />
        public MenuProviderImpl()
            : base("MenuBar")
        { }

        /// <inheritdoc />
        public override void Initialize()
        {
            base.Initialize();
            this.ComponentFramework.StartupCompleted += ComponentFramework_StartupCompleted;
            this.ComponentFramework.Terminated += this.ComponentFramework_Terminated;
        }

        /// <summary />
        internal PrettyTraceSource Trace
        {
            get { return this.trace; }
        }

        /// <summary />
        internal IGlobalStateProvider GlobalStateProvider
        {
            get
            {
                // The provider is resolved on first use and cached afterwards. If the service is
                // missing, a ServiceNotFoundException is thrown instead of returning null.
                if (this.globalStateProvider == null)
                {
                    this.globalStateProvider = this.GetService(typeof(IGlobalStateProvider)) as IGlobalStateProvider;
                    if (this.globalStateProvider == null)
                    {
                        throw new ServiceNotFoundException("IGlobalStateProvider");
                    }
                }
                return this.globalStateProvider;
            }
        }

        #region IMenuProvider Members and Events

        /// <inheritdoc />
        public event EventHandler<EventArgs> MenusChanged;

        /// <inheritdoc />
        public IMenuRoot this[string systemName]
        {
            get
            {
                // Unknown names throw KeyNotFoundException with the name in the message.
                // MenuRoot.MergeChildren looks up included menus through this indexer, so a bad
                // include name shows up here.
                if (!this.menuRoots.ContainsKey(systemName))
                {
                    throw new KeyNotFoundException(string.Format("A menu root named \"{0}\" is not known.", systemName));
                }
                return this.menuRoots[systemName];
            }
        }

        /// <inheritdoc />
        public IEnumerable<IMenuRoot> Menus
        {
            get
            {
                // The iterator reads menuRoots only when it is enumerated, so it reflects
                // whichever dictionary is current at that moment.
                foreach (var menu in this.menuRoots.Values)
                {
                    yield return menu;
                }
            }
        }

        /// <inheritdoc />
        public bool IsMenuDefined(string systemName)
        {
            return this.menuRoots.ContainsKey(systemName);
        }
        #endregion

        /// <inheritdoc />
        public void Check()
        {
            // Before the first configuration read there are no roots, so Check does nothing.
            if (this.menuRoots != null)
            {
                foreach (var root in this.menuRoots.Values)
                {
                    this.trace.WriteLine(TraceEventType.Verbose, "Checking menu root \"{0}\"...", root.SystemName);
                    root.Check();
                }
            }
        }

        #region Culture support

        /// <inheritdoc />
        protected override void OnCultureChanged(object sender, CultureChangedEventArgs e)
        {
            if (this.menuRoots != null)
            {
                foreach (var root in this.menuRoots.Values)
                {
                    root.UpdateLocalizedProperties();
                }
            }
        }

        #endregion

        #region Startup / shutdown

        private void ComponentFramework_StartupCompleted(object sender, EventArgs e)
        {
            using (this.trace.OpenPerformanceLogBracket("InitMenuProvider"))
            {
                // File change notifications are optional. Without them, the menus are read once at
                // startup and never reloaded.
                this.fileSystemEvents = (IFileSystemEvents)this.GetService(typeof(IFileSystemEvents));
                if (this.fileSystemEvents != null)
                {
                    this.fileSystemEvents.UserConfigFileChanged += new EventHandler<UserConfigFileChangedEventArgs>(OnUserConfigFileChanged);
                }
                else
                {
                    this.trace.WriteLine(TraceEventType.Warning, "MenuProvider cannot access IFileSystemEvents: Changes in the configuration cannot be observed!");
                }
                ReadConfiguration();
            }
        }

        private void ComponentFramework_Terminated(object sender, EventArgs e)
        {
            if (this.fileSystemEvents != null)
            {
                // Removing a newly created delegate works because delegates with the same target
                // and method compare equal, so this detaches the handler added at startup.
                this.fileSystemEvents.UserConfigFileChanged -= new EventHandler<UserConfigFileChangedEventArgs>(OnUserConfigFileChanged);
                this.fileSystemEvents = null;
            }
        }
        #endregion Startup / shutdown

        #region Configuration & Dynamic reconfiguration

        private void OnUserConfigFileChanged(object sender, UserConfigFileChangedEventArgs e)
        {
            this.trace.WriteLine("MenuProvider is reinitializing with changed configuration.");
            // The old dictionary is kept as a whole because ReadConfiguration replaces menuRoots
            // before it can fail partway through.
            Dictionary<string, MenuRoot> oldMenus = this.menuRoots;
            try
            {
                ReadConfiguration();
                // We need to recheck the menus here, because the configuration has changed
                Check();
                if (this.MenusChanged != null)
                {
                    this.MenusChanged(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                this.trace.WriteException(ex, false, "Error in new Menu configuration! The previous configuration is restored!");
                // MenusChanged is raised only after both the read and the check succeed. On
                // failure, listeners are not notified and lookups see the old menus again.
                this.menuRoots = oldMenus;
            }
        }

        private void ReadConfiguration()
        {
            // A new dictionary is created before reading, so roots from an earlier read disappear
            // unless the configuration service hands them back again.
            this.menuRoots = new Dictionary<string, MenuRoot>();

            MenuRoot[] menuRootArray = this.ConfigurationService.ReadConfiguration<MenuRoot>("BelneVel.Common.Menu", "BelneVel.SmartHMI.Menu");
            if (menuRootArray != null)
            {
                for (int i = 0; i < menuRootArray.Length; ++i)
                {
                    MenuRoot root = menuRootArray[i];
                    if (root == null)
                    {
                        continue;
                    }
                    // Roots that are already attached but not merged are skipped entirely, so they
                    // do not appear in the new dictionary.
                    if (root.IsManagerAttached)
                    {
                        // This menu has already been read from a previous config
                        // We only have to adjust the IsMerged state
                        if (root.IsMerged)
                        {
                            this.menuRoots.Add(root.SystemName, root);
                        }
                        continue;
                    }
                    // Each new root is validated and attached before any merging, so Merge and the
                    // checks can reach the manager.
                    root.Validate();
                    root.AttachManager(this);

                    if (this.menuRoots.ContainsKey(root.SystemName))
                    {
                        // Merge the two roots (The root of the primary config gets the first priority, since
                        // the second menu config should override the other one, not the other way around).
                        MenuRoot root1 = this.menuRoots[root.SystemName];
                        // The first root read for a name is the target, and later roots with the
                        // same name are folded into it, so the primary configuration's root keeps
                        // its identity.
                        root1.CheckConsistentElementId(root);
                        // The target keeps its own display key and takes the later root's key only
                        // if it has none.
                        if (string.IsNullOrEmpty(root1.DisplayNameResourceKey))
                        {
                            root1.DisplayNameResourceKey = root.DisplayNameResourceKey;
                        }
                        // Elements are only appended here. Matching them by ID or resource key is
                        // left to the later Merge call.
                        foreach (var element in root.RootElements)
                        {
                            root1.RootElements.Add(element);
                        }
                        // The target's includes come first, followed by those of the later root.
                        root1.MenuIncludes = MergeIncludes(root1.MenuIncludes, root.MenuIncludes);
                    }
                    else
                    {
                        this.menuRoots.Add(root.SystemName, root);
                    }
                }

                // Execute a global merge operation
                foreach (var menu in this.menuRoots.Values)
                {
                    // Merge on one root can already have merged other roots through their
                    // includes, so roots that are already done are skipped here.
                    if (!menu.IsMerged)
                    {
                        menu.Merge();
                    }

                    // and sort the root children
                    menu.SortChildren();
                }
            }
        }

        /// <summary>
        /// Concatenates two include arrays in order, source1 first, and treats null and empty the
        /// same way. For example, [A] and null give [A], [A] and [B] give [A, B], and null with an
        /// empty array gives null rather than an empty array.
        /// </summary>
        internal static MenuInclude[] MergeIncludes(MenuInclude[] source1, MenuInclude[] source2)
        {
            bool source1Exists = source1 != null && source1.Length > 0;
            bool source2Exists = source2 != null && source2.Length > 0;
            if (source1Exists | source2Exists) // Note: we deliberately want the | operator so that always both conditions are evaluated!!
            {
                var l = new List<MenuInclude>();
                if (source1Exists)
                {
                    l.AddRange(source1);
                }
                if (source2Exists)
                {
                    l.AddRange(source2);
                }
                return l.ToArray();
            }
            else
            {
                return null;
            }
        }
        #endregion Configuration & Dynamic reconfiguration
    }
}
