/*
 * Moves the current selection up by calling the active text editor's MoveSelectionUp. The command
 * is enabled only when an editor is active and is not read-only.
 */
using JetBrains.Annotations;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    [UsedImplicitly]
    public class MoveSelectionUpCommand : TextEditorCommand
    {
        public MoveSelectionUpCommand(Syritia.UIFramework.IUIFramework2 uiFramework2)
            : base(uiFramework2)
        {
            OriginalName = "Edit.MoveSelectionUp";
        }

        public override Syritia.Components.CommandStates GetCommandState(object context, params object[] parameters)
        {
            if (CurrentEditor != null && !CurrentEditor.IsReadOnly)
            {
                return Syritia.Components.CommandStates.Enabled;
            }

            return Syritia.Components.CommandStates.Disabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // The null-conditional call makes execution do nothing when no editor is active.
            CurrentEditor?.MoveSelectionUp();
        }
    }
}
