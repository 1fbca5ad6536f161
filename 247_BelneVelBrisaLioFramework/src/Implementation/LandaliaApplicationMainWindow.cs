using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Windows.DockManager;
using Syritia.Components;
using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;

namespace BelneVel.BrisaLioFramework.Implementation
{
    /// <summary>
    /// The WPF user interface: a main window whose menu bar holds a "File" menu and one menu per component with
    /// the commands that component offers, a dock manager holding the editors and the configured control bars as
    /// content panes, and a status bar. Listed as a component; when the application setting
    /// UseLandaliaFramework is true the application core gets the main window from <see cref="GetMainWindow"/>
    /// and runs it.
    /// </summary>
    public class LandaliaApplicationMainWindow : Framework
    {
        /// <summary>
        /// The window context the commands of the main menu run in.
        /// </summary>
        public const string MainMenuWindowContext = "MainMenu";

        private static Window mainWindow;
        private static bool mainWindowClosed;
        private readonly Menu menu = new Menu();
        private readonly StatusBar statusBar = new StatusBar();
        private readonly XamDockManager dockManager = new XamDockManager();

        /// <summary>
        /// Gets the main window, created on first use (and again after it was closed).
        /// </summary>
        public static Window GetMainWindow()
        {
            if (mainWindow == null || mainWindowClosed)
            {
                mainWindowClosed = false;
                var dockPanel = new DockPanel { LastChildFill = true };
                mainWindow = new Window { Width = 800, Height = 600, WindowStartupLocation = WindowStartupLocation.CenterScreen, Content = dockPanel };
                mainWindow.Closed += (sender, e) => mainWindowClosed = true;
            }

            return mainWindow;
        }

        public override object UIParent
        {
            get
            {
                return mainWindow;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            Window window = GetMainWindow();
            window.Title = this.ApplicationName;
            window.ContentRendered += (sender, e) => this.OnLoaded();
            window.Closing += (sender, e) =>
            {
                var args = new CancelEventArgs(e.Cancel);
                this.OnApplicationClosing(args);
                e.Cancel = args.Cancel;
            };
            var dockPanel = (DockPanel)window.Content;
            DockPanel.SetDock(this.menu, Dock.Top);
            dockPanel.Children.Insert(0, this.menu);
            DockPanel.SetDock(this.statusBar, Dock.Bottom);
            dockPanel.Children.Add(this.statusBar);
            dockPanel.Children.Add(this.dockManager);
            this.StatusBarPanels = new StatusBarItemCollection(this.statusBar);
            this.dockManager.ActivePaneChanged += (sender, e) => (e.NewValue?.Tag as LandaliaEditorPane)?.Activate();
            if (this.ComponentFramework != null)
            {
                this.ComponentFramework.StartupCompleted += (sender, e) => this.BuildMenus();
            }
        }

        public override void Close()
        {
            mainWindow?.Close();
        }

        /// <summary>
        /// Opens an editor holding the control in a content pane of the dock manager; <see cref="IEditorFrame2.EndInit"/>
        /// shows it.
        /// </summary>
        public override IEditorFrame2 OpenEditorWindow(string documentType, object editorControl)
        {
            var editorFrame = new LandaliaEditorPane(documentType, editorControl, this, this.dockManager);
            this.Editors.Add(editorFrame);
            return editorFrame;
        }

        protected override ControlBarFrame CreateControlBarFrame(ControlBarConfiguration configuration, object control)
        {
            return new LandaliaControlBarPane(configuration, control, this, this.dockManager);
        }

        /// <summary>
        /// Fills the menu bar: "File" with "Exit", then per component its commands, each item showing the display
        /// name of the command and enabled by its state.
        /// </summary>
        private void BuildMenus()
        {
            this.menu.Items.Clear();
            var file = new MenuItem { Header = "_File" };
            var exit = new MenuItem { Header = "E_xit" };
            exit.Click += (sender, e) => this.Close();
            file.Items.Add(exit);
            this.menu.Items.Add(file);
            foreach (IGrouping<string, KeyValuePair<string, Command>> group in this.GetComponentCommands().GroupBy(c => c.Key))
            {
                var componentMenu = new MenuItem { Header = group.Key ?? string.Empty };
                foreach (Command command in group.Select(c => c.Value))
                {
                    CommandInfo info = this.GetCommandInfo(command.OriginalName);
                    var item = new MenuItem { Header = info.DisplayName, ToolTip = info.ToolTipText, Tag = info };
                    item.Click += (sender, e) => this.ExecuteMenuCommand(info);
                    componentMenu.Items.Add(item);
                }

                componentMenu.SubmenuOpened += (sender, e) =>
                {
                    foreach (MenuItem item in componentMenu.Items.OfType<MenuItem>())
                    {
                        item.IsEnabled = (this.GetCommandState(((CommandInfo)item.Tag).OriginalName, MainMenuWindowContext) & CommandStates.Enabled) != 0;
                    }
                };
                this.menu.Items.Add(componentMenu);
            }
        }

        private void ExecuteMenuCommand(CommandInfo info)
        {
            try
            {
                info.Execute(MainMenuWindowContext);
            }
            catch (Exception ex)
            {
                this.ComponentFramework?.ReportUnexpectedException(ex, "Command '" + info.OriginalName + "' failed.");
            }
        }
    }
}
