/*
 * Converts spaces to tabs in the current editor. Enablement comes from the EditCommand base, which
 * allows it only when an editor is current and no debugger is attached.
 */
using BelneVel.Editors.Common;
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    /// <summary>
    /// Command to convert spaces to tabs.
    /// </summary>
    public class ConvertSpacesToTabs : EditCommand
    {
        public ConvertSpacesToTabs(IUIFramework2 uiFramework2) : base(uiFramework2)
        {
            this.OriginalName = "Edit.ConvertSpacesToTabs";
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // CurrentEditor is read once, so the null check and the call act on the same editor.
            var editor = this.CurrentEditor;

            if (editor != null)
            {
                editor.ConvertSpacesToTabs();
            }
        }
    }
}
