using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore.Commands;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.Controls;
using BelneVel.CoreUtil.Logging;
using BelneVel.Debugging.Watch;

namespace BelneVel.Debugging
{
    /// <summary>
    /// Hosts the watch view and keeps its column widths in the shared "BelneVel.Debugging.Watch"
    /// section, with one entry per window Name.
    /// </summary>
    public class WatchWindow : DebuggingWindow
    {
        private ISyritiaCommandManager commandManager;

        private ICommonResourceService2 commonResourceService;

        private ISyritiaConfigurationService configurationService;

        private ISyritiaContextMenuManager2 menuManager2;

        private IOutputWindow traceLogger;

        private IUIFramework2 uiFramework;

        /// <summary>
        /// Gets the ControlBarService to interact with the editor command manager.
        /// </summary>
        public ISyritiaCommandManager CommandManager
        {
            get
            {
                // If the service is missing, the result is null and is not cached, so the lookup
                // runs again on the next access. The other service properties follow the same
                // rule.
                return this.commandManager ?? (this.commandManager = this.GetService(typeof(ISyritiaCommandManager)) as ISyritiaCommandManager);
            }
        }

        /// <summary>
        /// Gets the view model.
        /// </summary>
        public WatchWindowViewModel ViewModel { get; private set; }

        /// <summary>
        /// Gets the CommonResourceService to interact with the shell.
        /// </summary>
        /// <value>The common resource service.</value>
        public ICommonResourceService2 CommonResourceService
        {
            get
            {
                return this.commonResourceService ?? (this.commonResourceService = this.GetService(typeof(ICommonResourceService2)) as ICommonResourceService2);
            }
        }

        /// <summary>
        /// Gets the configuration service.
        /// </summary>
        /// <value>
        /// The configuration service.
        /// </value>
        public ISyritiaConfigurationService ConfigurationService
        {
            get
            {
                return this.configurationService ?? (this.configurationService = this.GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService);
            }
        }

        /// <summary>
        /// Gets the context menu manager
        /// </summary>
        /// <value>
        /// The context menu manager.
        /// </value>
        public ISyritiaContextMenuManager2 ContextMenuManager
        {
            get
            {
                return this.menuManager2 ?? (this.menuManager2 = this.GetService(typeof(ISyritiaContextMenuManager2)) as ISyritiaContextMenuManager2);
            }
        }

        /// <summary>
        /// Gets the trace logger.
        /// </summary>
        /// <value>
        /// The trace logger.
        /// </value>
        public IOutputWindow TraceLogger
        {
            get
            {
                return this.traceLogger ?? (this.traceLogger = OutputWindow.GetInstance("BelneVel.Debugging"));
            }
        }

        /// <summary>
        /// Gets the ui framework service.
        /// </summary>
        /// <value>
        /// The ui framework.
        /// </value>
        public IUIFramework2 UiFramework
        {
            get
            {
                return this.uiFramework ?? (this.uiFramework = this.GetService(typeof(IUIFramework2)) as IUIFramework2);
            }
        }

        /// <summary>
        /// Gets the current variable descriptions
        /// </summary>
        /// <returns>List of variable descriptions</returns>
        public IList<VariableDescription> GetCurrentVariableDescriptions()
        {
            // Returns an empty list, never null, both before Initialize and when no variable
            // service is current.
            if (this.ViewModel == null || this.ViewModel.CurrentVariableServiceViewModel == null)
            {
                return new List<VariableDescription>();
            }

            return this.ViewModel.CurrentVariableServiceViewModel.VariableService.Variables.Select(v => v.Description).ToList();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            var debuggerManager = (IDebuggerManager)this.GetService(typeof(IDebuggerManager));
            this.ViewModel = new WatchWindowViewModel(debuggerManager, BelneVel.CoreUtil.Windows.DispatcherProxy.Current);
            // GridConfiguration must be in place before the view is built, because the view reads
            // the view model's configuration.
            this.ViewModel.GridConfiguration = this.LoadWatchWindowConfiguration();

            // Saving right after loading writes an entry for this window even when none existed,
            // replacing any entry with the same Name.
            this.SaveWatchWindowConfiguration(this.ViewModel.GridConfiguration);

            var loader = new WatchWindowContextMenuLoader(this.UiFramework, this.ContextMenuManager, this.CommandManager);

            var control = new WatchWindowView(this.ViewModel, loader);
            // Toolbar commands are inserted before the view becomes Child and before
            // base.Initialize runs.
            control.LoadCommands(this.LoadToolbarConfig());
            this.Child = control;
            base.Initialize();

            this.UiFramework.CurrentEditorChanged += OnCurrentEditorChanged;
            this.UiFramework.ApplicationClosing += this.OnApplicationClosing;
        }

        /// <summary>
        /// Gets the image source.
        /// </summary>
        /// <param name="toolbarItem">The toolbar item.</param>
        /// <param name="commandInfo">The command info.</param>
        /// <returns>Matching image source or <see langword="null"/>.</returns>
        private System.Windows.Media.ImageSource GetImageSource(ToolbarItem toolbarItem, CommandInfo commandInfo)
        {
            System.Windows.Media.ImageSource imageSource = null;

            // An explicit image URI in the toolbar item wins over the command's icon. An invalid
            // URI throws here, and LoadToolbarConfig then skips that item.
            if (toolbarItem.ImageSource != null)
            {
                imageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(toolbarItem.ImageSource));
            }

            if (imageSource == null)
            {
                Icon icon = this.CommonResourceService.GetIcon(commandInfo.IconName);
                if (icon != null)
                {
                    imageSource = icon.ToImageSource();
                }
            }

            return imageSource;
        }

        /// <summary>
        /// Gets the tool tip.
        /// </summary>
        /// <param name="commandInfo">The command info.</param>
        /// <returns>Matching tooltip or <see langword="null"/>.</returns>
        private string GetToolTip(CommandInfo commandInfo)
        {
            string toolTip = null;

            if (!string.IsNullOrEmpty(commandInfo.ToolTipText))
            {
                toolTip = this.CommonResourceService.GetString(commandInfo.ToolTipText);
                // A lookup result equal to the key is treated as unresolved, so the item gets no
                // tooltip rather than the raw key.
                if (commandInfo.ToolTipText.Equals(toolTip))
                {
                    return null;
                }
            }

            return toolTip;
        }

        /// <summary>
        /// Loads the toolbar configuration for the watch window.
        /// </summary>
        /// <returns>
        /// A list of all registered <see cref="CommandProxy"/>.
        /// </returns>
        private IList<CommandProxy> LoadToolbarConfig()
        {
            var commands = new List<CommandProxy>();
            // If the section is missing or has another type, the toolbar gets no items.
            var toolbarConfiguration = this.ConfigurationService.ReadConfiguration("BelneVel.Debugging.WatchWindowToolbar") as ToolbarItem[];

            foreach (var toolbarItem in toolbarConfiguration ?? new ToolbarItem[0])
            {
                // Each item is handled on its own, so a failing item is logged and skipped without
                // affecting the rest.
                try
                {
                    var commandInfo = this.CommandManager.GetCommandInfo(toolbarItem.Command);
                    var imageSource = this.GetImageSource(toolbarItem, commandInfo);
                    var proxy = new CommandProxy(commandInfo, toolbarItem, imageSource, this.GetToolTip(commandInfo), this);

                    commands.Add(proxy);
                }
                catch (Exception ex)
                {
                    this.TraceLogger.Error("Error loading toolbar item");
                    this.TraceLogger.Error(ex.ToString());
                }
            }

            return commands;
        }

        /// <summary>
        /// Loads the watch window configurations.
        /// </summary>
        /// <returns>The parsed <see cref="WatchWindowConfiguration"/></returns>
        private WatchWindowConfiguration LoadWatchWindowConfiguration()
        {
            var configuration = this.ConfigurationService.ReadConfiguration("BelneVel.Debugging.Watch") as WatchWindowsConfiguration ?? new WatchWindowsConfiguration();

            if (configuration.WatchWindows != null)
            {
                // The match on window Name ignores case and takes the first entry found. With no
                // match, Default(Name) is used.
                var result = configuration.WatchWindows.FirstOrDefault(w => w.SystemName.Equals(this.Name, StringComparison.InvariantCultureIgnoreCase));
                if (result != null)
                {
                    return result;
                }
            }

            return WatchWindowConfiguration.Default(this.Name);
        }

        /// <summary>
        /// Called when the application closes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CancelEventArgs"/> instance containing the event data.</param>
        private void OnApplicationClosing(object sender, CancelEventArgs e)
        {
            var control = (WatchWindowView)this.Child;
            var configuration = this.ViewModel.GridConfiguration;

            if (configuration == null || control?.GridColumns == null)
            {
                return;
            }

            // Indexes 0 to 3 map to name, value, location and group, and any higher index is
            // ignored. For example, with 5 columns only indexes 0 to 3 are written.
            for (int i = 0; i < control.GridColumns.Count; i++)
            {
                var gridColumn = control.GridColumns[i];
                switch (i)
                {
                    // ActualWidth is truncated, so a width of 120.7 is stored as 120.
                    case 0: configuration.ColumnName.Width = (int)gridColumn.ActualWidth; break;
                    case 1: configuration.ColumnValue.Width = (int)gridColumn.ActualWidth; break;
                    case 2: configuration.ColumnLocation.Width = (int)gridColumn.ActualWidth; break;
                    case 3: configuration.ColumnGroup.Width = (int)gridColumn.ActualWidth; break;
                }
            }

            // Stamping Name lets the save below replace this window's own entry.
            configuration.SystemName = this.Name;
            this.SaveWatchWindowConfiguration(configuration);
        }

        /// <summary>
        /// Handles the CurrentEditorChanged event of the UiFramework object.
        /// Forces the intellisense to refresh used sources.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnCurrentEditorChanged(object sender, EventArgs e)
        {
            // Editor changes can arrive before Initialize has built the view model, so this
            // returns early.
            if (this.ViewModel == null || this.ViewModel.CompletionProvider == null)
            {
                return;
            }

            this.ViewModel.CompletionProvider.RefreshSource();
        }

        /// <summary>
        /// Saves the watch window configurations.
        /// </summary>
        /// <param name="configuration">The <see cref="WatchWindowConfiguration"/>.</param>
        private void SaveWatchWindowConfiguration(WatchWindowConfiguration configuration)
        {
            // The whole section is read again so that other windows' entries survive. Removal
            // matches this window's Name, ignoring case, and the new entry is appended at the end.
            var configurations = this.ConfigurationService.ReadConfiguration("BelneVel.Debugging.Watch") as WatchWindowsConfiguration ?? new WatchWindowsConfiguration();

            if (configurations.WatchWindows == null)
            {
                configurations.WatchWindows = new List<WatchWindowConfiguration>() { configuration };
            }
            else
            {
                configurations.WatchWindows.RemoveAll(
                    w => w.SystemName.Equals(this.Name, StringComparison.InvariantCultureIgnoreCase));
                configurations.WatchWindows.Add(configuration);
            }

            this.ConfigurationService.WriteConfiguration("BelneVel.Debugging.Watch", configurations);
        }
    }
}
