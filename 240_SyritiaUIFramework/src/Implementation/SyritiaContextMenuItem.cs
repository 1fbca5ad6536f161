using System;
using Syritia.Components;

namespace Syritia.UIFramework.Implementation
{
    /// <summary>
    /// An item of a context menu of the framework: a command's item (its display name, icon and state taken from the
    /// command when the item is made), an item the caller fills, or a separator (no command, display name "-").
    /// </summary>
    public class SyritiaContextMenuItem : ISyritiaContextMenuItem
    {
        private readonly Framework framework;
        private readonly string windowContext;

        public SyritiaContextMenuItem(Framework framework, string windowContext, string commandName)
        {
            this.framework = framework;
            this.windowContext = windowContext;
            this.CommandName = commandName;
        }

        public event EventHandler Click;

        public string CommandName { get; }

        public string DisplayName { get; set; }

        public string IconName { get; set; }

        public CommandStates Status { get; set; }

        public ISyritiaContextMenuItemCollection SubItems { get; } = new SyritiaContextMenuItemCollection();

        public object Tag { get; set; }

        /// <summary>
        /// Clicks the item, as the shown menu does: an enabled item runs its command in the menu's window context
        /// (a failure is reported by the framework) and raises <see cref="Click"/>; a disabled item does nothing.
        /// </summary>
        public void PerformClick()
        {
            if ((this.Status & CommandStates.Enabled) == 0)
            {
                return;
            }

            if (this.CommandName != null)
            {
                this.framework.ExecuteCommandReported(this.CommandName, this.windowContext);
            }

            this.Click?.Invoke(this, EventArgs.Empty);
        }
    }
}
