using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;

namespace Syritia.StandardUI
{
    /// <summary>
    /// The WinForms user interface: a main window whose menu bar holds a "File" menu and one menu per component
    /// with the commands that component offers, the editors as tabs of the document area, the configured control
    /// bars docked at its sides and a status bar. Listed as a component; the application core gets the main form
    /// from <see cref="GetMainForm"/> and runs it.
    /// </summary>
    public class StandardUIFramework : Framework
    {
        /// <summary>
        /// The window context the commands of the main menu run in.
        /// </summary>
        public const string MainMenuWindowContext = "MainMenu";

        private static Form mainForm;
        private MenuStrip menuStrip;
        private StatusStrip statusStrip;

        /// <summary>
        /// Gets the main form, created on first use.
        /// </summary>
        public static Form GetMainForm()
        {
            if (mainForm == null || mainForm.IsDisposed)
            {
                mainForm = new Form { Width = 800, Height = 600, StartPosition = FormStartPosition.CenterScreen };
            }

            return mainForm;
        }

        /// <summary>
        /// Gets the document area of the main window, which holds the editors.
        /// </summary>
        internal TabControl EditorTabs { get; private set; }

        public override object UIParent
        {
            get
            {
                return mainForm;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            Form form = GetMainForm();
            form.Text = this.ApplicationName;
            this.EditorTabs = new TabControl { Dock = DockStyle.Fill, Name = "Editors" };
            this.EditorTabs.Selected += (sender, e) => (e.TabPage?.Tag as StandardEditor)?.Activate();
            this.statusStrip = new StatusStrip();
            form.Controls.Add(this.EditorTabs);
            form.Controls.Add(this.statusStrip);
            this.StatusBarPanels = new StatusStripPanelCollection(this.statusStrip);
            form.Shown += (sender, e) => this.OnLoaded();
            form.FormClosing += (sender, e) =>
            {
                var args = new CancelEventArgs(e.Cancel);
                this.OnApplicationClosing(args);
                e.Cancel = args.Cancel;
            };
            if (this.ComponentFramework != null)
            {
                this.ComponentFramework.StartupCompleted += (sender, e) => this.BuildMenus();
            }
        }

        public override void Close()
        {
            mainForm?.Close();
        }

        /// <summary>
        /// Opens an editor holding the control (a WPF element is hosted); <see cref="IEditorFrame2.EndInit"/> shows it.
        /// </summary>
        public override IEditorFrame2 OpenEditorWindow(string documentType, object editorControl)
        {
            return this.InternalOpenEditor(documentType, editorControl as Control ?? WpfElementHost.Host(editorControl));
        }

        /// <summary>
        /// Creates the editor frame of an editor control and adds it to the editors.
        /// </summary>
        protected virtual EditorFrame InternalOpenEditor(string systemName, Control editorControl)
        {
            EditorFrame editorFrame = new StandardEditor(systemName, editorControl, this);
            this.Editors.Add(editorFrame);
            return editorFrame;
        }

        /// <summary>
        /// Docks the control bar's panel at its configured side of the main window.
        /// </summary>
        protected override ControlBarFrame CreateControlBarFrame(ControlBarConfiguration configuration, object control)
        {
            var controlBar = new StandardControlBar(configuration, control as Control ?? WpfElementHost.Host(control), this);
            GetMainForm().Controls.Add(controlBar.Panel);
            return controlBar;
        }

        /// <summary>
        /// Fills the menu bar: "File" with "Exit", then per component its commands, each item showing the display
        /// name of the command and enabled by its state.
        /// </summary>
        private void BuildMenus()
        {
            Form form = GetMainForm();
            if (this.menuStrip != null)
            {
                form.Controls.Remove(this.menuStrip);
            }

            this.menuStrip = new MenuStrip();
            var file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add(new ToolStripMenuItem("E&xit", null, (sender, e) => this.Close()));
            this.menuStrip.Items.Add(file);
            foreach (IGrouping<string, KeyValuePair<string, Command>> group in this.GetComponentCommands().GroupBy(c => c.Key))
            {
                var menu = new ToolStripMenuItem(group.Key ?? string.Empty);
                foreach (Command command in group.Select(c => c.Value))
                {
                    CommandInfo info = this.GetCommandInfo(command.OriginalName);
                    var item = new ToolStripMenuItem(info.DisplayName) { Name = info.OriginalName, ToolTipText = info.ToolTipText };
                    item.Click += (sender, e) => this.ExecuteMenuCommand(info);
                    menu.DropDownItems.Add(item);
                }

                menu.DropDownOpening += (sender, e) =>
                {
                    foreach (ToolStripMenuItem item in menu.DropDownItems.OfType<ToolStripMenuItem>())
                    {
                        item.Enabled = (this.GetCommandState(item.Name, MainMenuWindowContext) & CommandStates.Enabled) != 0;
                    }
                };
                this.menuStrip.Items.Add(menu);
            }

            form.MainMenuStrip = this.menuStrip;
            form.Controls.Add(this.menuStrip);
        }

        private void ExecuteMenuCommand(CommandInfo info)
        {
            this.ExecuteCommandReported(info.OriginalName, MainMenuWindowContext);
        }
    }
}
