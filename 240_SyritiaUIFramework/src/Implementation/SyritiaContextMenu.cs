using System.Drawing;
using System.Windows.Forms;
using Syritia.Components;

namespace Syritia.UIFramework.Implementation
{
    /// <summary>
    /// A context menu of the framework: its items are kept here and shown as a WinForms <see cref="ContextMenuStrip"/>
    /// at the point; the commands of its items run in the window context named after the menu.
    /// </summary>
    public class SyritiaContextMenu : ISyritiaContextMenu2
    {
        private readonly Framework framework;

        public SyritiaContextMenu(Framework framework, string name)
        {
            this.framework = framework;
            this.Name = name;
        }

        /// <summary>
        /// Gets the name of the menu, the window context of its commands.
        /// </summary>
        public string Name { get; }

        public ISyritiaContextMenuItemCollection Items { get; } = new SyritiaContextMenuItemCollection();

        public ISyritiaContextMenuItem CreateMenuItem()
        {
            return new SyritiaContextMenuItem(this.framework, this.Name, null);
        }

        /// <summary>
        /// Creates an item for the named command with the command's display name, icon and current state in this
        /// menu's window context; "-" or null gives a separator.
        /// </summary>
        public ISyritiaContextMenuItem CreateMenuItem(string commandName)
        {
            if (commandName == null || commandName == "-")
            {
                return new SyritiaContextMenuItem(this.framework, this.Name, null) { DisplayName = "-" };
            }

            CommandInfo info = this.framework.GetCommandInfo(commandName);
            return new SyritiaContextMenuItem(this.framework, this.Name, commandName)
            {
                DisplayName = info?.DisplayName ?? commandName,
                IconName = info?.IconName,
                Status = this.framework.GetCommandState(commandName, this.Name),
            };
        }

        /// <summary>
        /// Shows the items at the point of the control: a separator as a line, an item enabled and checked by its
        /// state, with its sub-items as a sub-menu; a click on an item runs it (<see cref="SyritiaContextMenuItem.PerformClick"/>).
        /// </summary>
        public void Show(Control control, double x, double y)
        {
            var strip = new ContextMenuStrip();
            this.AddItems(strip.Items, this.Items);
            strip.Closed += (sender, e) => strip.BeginInvoke(new MethodInvoker(strip.Dispose));
            strip.Show(control, new Point((int)x, (int)y));
        }

        private void AddItems(ToolStripItemCollection target, ISyritiaContextMenuItemCollection items)
        {
            foreach (ISyritiaContextMenuItem item in items)
            {
                if (item.CommandName == null && item.DisplayName == "-")
                {
                    target.Add(new ToolStripSeparator());
                    continue;
                }

                var menuItem = new ToolStripMenuItem(item.DisplayName)
                {
                    Name = item.CommandName,
                    Enabled = (item.Status & CommandStates.Enabled) != 0,
                    Checked = (item.Status & CommandStates.Checked) != 0,
                    Image = item.IconName != null ? this.framework.CommonResourceService?.GetImage(item.IconName, false) : null,
                };
                this.AddItems(menuItem.DropDownItems, item.SubItems);
                if (menuItem.DropDownItems.Count == 0)
                {
                    menuItem.Click += (sender, e) => (item as SyritiaContextMenuItem)?.PerformClick();
                }

                target.Add(menuItem);
            }
        }
    }
}
