/*
 * Removes indentation from the current editor through RemoveIndent. It derives from
 * TextEditorCommand directly, so EditCommand's debugger check does not apply to it.
 */
using Syritia.Components;
using ICSharpCode.AvalonEdit;
using BelneVel.Editors.Common;
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    /// <summary>
    /// Command to remove the indent from the selection.
    /// </summary>
    public class RemoveIndentationCommand : TextEditorCommand
    {
        public RemoveIndentationCommand(IUIFramework2 uiFramework2) : base(uiFramework2)
        {
            this.OriginalName = "Edit.RemoveIndentation";
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            var editor = this.CurrentEditor;

            // Guards direct execution when no editor is open.
            if (editor != null)
            {
                editor.RemoveIndent();
            }
        }
    }
}
