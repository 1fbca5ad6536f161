/*
 * Removes the breakpoint the user clicked in the icon bar margin. Unlike adding, it has no caret
 * fallback. It is enabled only for a WorkVisualIconBarMargin context whose clicked element is a
 * BreakPoint.
 */
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.EditorsAdapter.Common.Breakpoints;
using BelneVel.EditorsAdapter.Common.Commands;
using BelneVel.EditorsAdapter.Common.IconBarMargin;
using BelneVel.Editors.Krl;

namespace BelneVel.EditorsAdapter.Commands
{
    public class RemoveBreakpointCommand : TextEditorCommand
    {
        public RemoveBreakpointCommand(IUIFramework2 uiFramework) : base(uiFramework)
        {
            this.OriginalName = "KrlEditor.RemoveBreakpoint";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            var wvIconBarMargin = context as WorkVisualIconBarMargin;
            if (wvIconBarMargin != null && wvIconBarMargin.ClickedElement is BreakPoint)
            {
                return CommandStates.Enabled;
            }
            return CommandStates.Disabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            if (!(this.CurrentEditor is global::BelneVel.Editors.Krl.KrlEditor))
            {
                return;
            }
            var wvIconBarMargin = context as WorkVisualIconBarMargin;
            if (wvIconBarMargin != null && wvIconBarMargin.ClickedElement != null)
            {
                // The clicked element removes itself, and this runs only when the current editor
                // is a KrlEditor.
                wvIconBarMargin.ClickedElement.Remove();
            }
        }
    }
}
