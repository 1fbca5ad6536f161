/*
 * Toggles a breakpoint on the clicked margin line, or on the caret line. An existing breakpoint
 * there is removed; otherwise adding is handed to the injected AddBreakpointCommand. The command
 * state follows the same split: it is enabled when a breakpoint exists or when the add command
 * itself is enabled.
 */
using System.Linq;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.EditorsAdapter.Common.Breakpoints;
using BelneVel.EditorsAdapter.Common.Commands;
using BelneVel.EditorsAdapter.Common.IconBarMargin;
using BelneVel.Editors.Common.Sidebars.IconBar;
using BelneVel.Editors.Krl;

namespace BelneVel.EditorsAdapter.Commands
{
    public class ToggleBreakpointCommand : TextEditorCommand
    {
        private readonly AddBreakpointCommand addCommand;
        private readonly RemoveBreakpointCommand removeCommand;

        public ToggleBreakpointCommand(IUIFramework2 uiFramework, AddBreakpointCommand addCommand, RemoveBreakpointCommand removeCommand)
            : base(uiFramework)
        {
            this.OriginalName = "KrlEditor.ToggleBreakpoint";

            this.addCommand = addCommand;
            this.removeCommand = removeCommand;
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // An existing breakpoint enables toggling without any editor-type check, because this
            // test runs before the add command is asked.
            if (this.GetExisting(context) != null)
            {
                return CommandStates.Enabled;
            }
            if (this.addCommand.GetCommandState(context, parameters) == CommandStates.Enabled)
            {
                return CommandStates.Enabled;
            }
            return CommandStates.Disabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            BreakPoint existing = this.GetExisting(context);
            if (existing != null)
            {
                existing.Remove();
                return;
            }
            // Passing on the same context and parameters makes the add command target the same
            // line that GetExisting just searched.
            this.addCommand.Execute(context, parameters);
        }

        private BreakPoint GetExisting(object context)
        {
            var wvIconBarMargin = context as WorkVisualIconBarMargin;
            if (wvIconBarMargin != null)
            {
                return this.CurrentEditor.Sidebar.GetElements(wvIconBarMargin.ClickedLine).OfType<BreakPoint>().FirstOrDefault();
            }
            // Without a margin context the caret line is used, the same lookup
            // AddBreakpointCommand performs.
            return this.CurrentEditor.Sidebar.GetElements(this.CurrentEditor.TextArea.Caret.Line).OfType<BreakPoint>().FirstOrDefault();
        }
    }
}
