/*
 * Indents the current editor's selection through IndentSelection. The EditCommand base enables it
 * only while an editor is current and no debugger is attached.
 */
using BelneVel.Editors.Common;
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    /// <summary>
    /// Command to indent selection.
    /// </summary>
    public class IndentSelectionCommand : EditCommand
    {
        public IndentSelectionCommand(IUIFramework2 uiFramework2) : base(uiFramework2)
        {
            this.OriginalName = "Edit.IndentSelection";
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            var editor = this.CurrentEditor;

            // Guards direct execution when no editor is open.
            if (editor != null)
            {
                editor.IndentSelection();
            }
        }
    }
}
