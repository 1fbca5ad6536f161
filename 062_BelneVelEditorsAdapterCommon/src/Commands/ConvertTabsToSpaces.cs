/*
 * Converts tabs to spaces in the current editor. The EditCommand base enables it only when an
 * editor is current and no debugger is attached.
 */
using BelneVel.Editors.Common;
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    /// <summary>
    /// Command to convert tabs to spaces.
    /// </summary>
    public class ConvertTabsToSpaces : EditCommand
    {
        public ConvertTabsToSpaces(IUIFramework2 uiFramework2) : base(uiFramework2)
        {
            this.OriginalName = "Edit.ConvertTabsToSpaces";
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            var editor = this.CurrentEditor;

            // Execution skips the state check, so this null test is what keeps a direct call
            // harmless when no editor is open.
            if (editor != null)
            {
                editor.ConvertTabsToSpaces();
            }
        }
    }
}
