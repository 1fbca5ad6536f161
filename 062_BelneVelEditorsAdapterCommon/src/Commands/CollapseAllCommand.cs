/*
 * Collapses every fold in the current text editor. The command is enabled only when an editor is
 * active and has at least one fold.
 */
using JetBrains.Annotations;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    [UsedImplicitly]
    public class CollapseAllCommand : TextEditorCommand
    {
        public CollapseAllCommand(Syritia.UIFramework.IUIFramework2 uiFramework2)
            : base(uiFramework2)
        {
            OriginalName = "TextEditor.CollapseAllCommand";
        }

        public override Syritia.Components.CommandStates GetCommandState(object context, params object[] parameters)
        {
            // With no active editor or no folds there is nothing to collapse, so the command stays
            // disabled.
            if (CurrentEditor != null && CurrentEditor.HasFolds)
            {
                return Syritia.Components.CommandStates.Enabled;
            }

            return Syritia.Components.CommandStates.Disabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            CurrentEditor.CollapseAllFoldings();
        }
    }
}
