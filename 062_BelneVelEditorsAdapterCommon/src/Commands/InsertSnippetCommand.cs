/*
 * Shows the current editor's snippet list rather than inserting a fixed snippet. The command is
 * enabled when an editor is current and reports CanInsertSnippet.
 */
using Syritia.Components;
using BelneVel.Editors.Common;
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    public class InsertSnippetCommand : TextEditorCommand
    {
        public InsertSnippetCommand(IUIFramework2 uiFramework2) : base(uiFramework2)
        {
            this.OriginalName = "TextEditor.InsertSnippet";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            if (this.CurrentEditor != null &&
                this.CurrentEditor.CanInsertSnippet)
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
            // Execution does not recheck CanInsertSnippet. It only guards against a missing
            // editor.
            if (this.CurrentEditor != null)
            {
                this.CurrentEditor.ShowSnippets();
            }
        }
    }
}
