/*
 * Adds a breakpoint to the KRL editor's sidebar, on the line clicked in the icon bar margin or
 * else at the caret. It is offered only in a KrlEditor and only when that line has no breakpoint
 * yet. Both the lookup and the new location prefer a WorkVisualIconBarMargin context over the
 * caret.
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
    public class AddBreakpointCommand : TextEditorCommand
    {
        public AddBreakpointCommand(IUIFramework2 uiFramework) : base(uiFramework)
        {
            this.OriginalName = "KrlEditor.AddBreakpoint";
        }

        public override CommandStates GetCommandState( object context, params object[] parameters )
        {
            if (!(this.CurrentEditor is global::BelneVel.Editors.Krl.KrlEditor))
            {
                return CommandStates.Disabled;
            }
            // Disabled when the target line already holds a breakpoint, so this command does not
            // put a second one on that line.
            if (this.GetExistingBreakpoint( context ) != null)
            {
                return CommandStates.Disabled;
            }
            return CommandStates.Enabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            var krlEditor = this.CurrentEditor as KrlEditor;
            if (krlEditor == null)
            {
                return;
            }
            // The location comes from the context passed in, so a margin click places the
            // breakpoint on the clicked line rather than the caret line.
            var element = new BreakPoint(this.GetLocation(context));
            krlEditor.Sidebar.Add(element);
        }

        private BreakPoint GetExistingBreakpoint(object context)
        {
            var wvIconBarMargin = context as WorkVisualIconBarMargin;
            if (wvIconBarMargin != null)
            {
                return this.CurrentEditor.Sidebar.GetElements(wvIconBarMargin.ClickedLine).OfType<BreakPoint>().FirstOrDefault();
            }
            return this.CurrentEditor.Sidebar.GetElements(this.CurrentEditor.TextArea.Caret.Line).OfType<BreakPoint>().FirstOrDefault();
        }

        private Location GetLocation(object context)
        {
            var wvIconBarMargin = context as WorkVisualIconBarMargin;
            if (wvIconBarMargin != null)
            {
                return new Location(wvIconBarMargin.ClickedLine, 1);
            }
            return new Location(this.CurrentEditor.TextArea.Caret.Line, this.CurrentEditor.TextArea.Caret.Column);
        }
    }
}
