/*
 * Formats the current editor's document. The command is enabled when an editor is current and
 * reports CanFormat.
 */
using Syritia.Components;
using ICSharpCode.AvalonEdit;
using BelneVel.Editors.Common;
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    public class FormatCommand : TextEditorCommand
    {
        public FormatCommand(IUIFramework2 uiFramework2) : base(uiFramework2)
        {
            this.OriginalName = "Edit.Format";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            if (this.CurrentEditor != null &&
                this.CurrentEditor.CanFormat)
            {
                return CommandStates.Executable;
            }
            else
            {
                return CommandStates.Disabled;
            }
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // Execution does not recheck CanFormat. It only guards against a missing editor.
            if (this.CurrentEditor != null)
            {
                this.CurrentEditor.Format();
            }
        }
    }
}
