using Syritia.Components;
using BelneVel.Editors.Common;
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    /// <summary>
    /// This command expands all hidden regions in the document.
    /// </summary>
    public class ExpandAllCommand : TextEditorCommand
    {
        /// <summary>
        /// Creates a new instance of the ExpandAllCommand class.
        /// </summary>
        public ExpandAllCommand(IUIFramework2 uiFramework2) : base(uiFramework2)
        {
            this.OriginalName = "TextEditor.ExpandAllCommand";
        }

        /// <summary>
        /// Gets the current state of this command in a given context.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            if (this.CurrentEditor!=null && this.CurrentEditor.HasFolds)
                return CommandStates.Executable;

            return CommandStates.Disabled;
        }

        /// <summary>
        /// Executes this command within a given context.
        /// </summary>
        protected override void OnExecute(object context, params object[] parameters)
        {
            // There is no null check, so this relies on the state check having passed.
            CurrentEditor.ExpandAllFoldings();
        }
    }
}
