using System.Drawing;
using Syritia.Components;

namespace Syritia.UIFramework
{
    /// <summary>
    /// A command as the user interface shows it: its names, icon and tool tip, and the command that runs.
    /// </summary>
    public class CommandInfo
    {
        public Command Command { get; set; }

        public CommandType CommandType { get; set; }

        public string OriginalName { get; set; }

        public string SystemName { get; set; }

        public string DisplayName { get; set; }

        public string ToolTipText { get; set; }

        public string IconName { get; set; }

        public Icon Icon { get; set; }

        /// <summary>
        /// Gets or sets the window contexts in which the command is offered.
        /// </summary>
        public string WindowContexts { get; set; }

        /// <summary>
        /// Gets the state of the command in the given window context; a command info without command is disabled.
        /// </summary>
        public virtual CommandStates GetCommandState(string windowContext, object activeWindowControl = null, params object[] parameters)
        {
            return this.Command?.GetCommandState(windowContext, parameters) ?? CommandStates.Disabled;
        }

        /// <summary>
        /// Runs the command with the window context as its context.
        /// </summary>
        public virtual void Execute(string windowContext, object activeWindowControl = null, params object[] parameters)
        {
            this.Command?.Execute(windowContext, parameters);
        }

        /// <summary>
        /// Runs the command without a window context.
        /// </summary>
        public void Execute()
        {
            this.Execute(null);
        }
    }
}
