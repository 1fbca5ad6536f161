/*
 * Removes leading whitespace in the current editor through RemoveLeadingWhitespace. The
 * EditCommand base enables it only while an editor is current and no debugger is attached.
 */
using Syritia.Components;
using ICSharpCode.AvalonEdit;
using BelneVel.Editors.Common;
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    /// <summary>
    /// Command to remove leading whitespaces.
    /// </summary>
    public class RemoveLeadingWhitespaceCommand : EditCommand
    {
        public RemoveLeadingWhitespaceCommand(IUIFramework2 uiFramework2) : base(uiFramework2)
        {
            this.OriginalName = "Edit.RemoveLeadingWhitespace";
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            var editor = this.CurrentEditor;

            // Guards direct execution when no editor is open.
            if (editor != null)
            {
                editor.RemoveLeadingWhitespace();
            }
        }
    }
}
