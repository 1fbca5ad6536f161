/*
 * Connects the Edit.Comment command to the current text editor's Comment operation. The command is
 * enabled when an editor is active and reports CanComment.
 */
using JetBrains.Annotations;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    /// <summary>
    /// Comment command for all KRL files in the UI.
    /// </summary>
    [UsedImplicitly]
    public class CommentCommand : TextEditorCommand
    {
        public CommentCommand(Syritia.UIFramework.IUIFramework2 uiFramework2)
            : base(uiFramework2)
        {
            OriginalName = "Edit.Comment";
        }

        public override Syritia.Components.CommandStates GetCommandState(object context, params object[] parameters)
        {
            if (CurrentEditor != null && CurrentEditor.CanComment)
            {
                return Syritia.Components.CommandStates.Enabled;
            }

            return Syritia.Components.CommandStates.Disabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // Execution does nothing when no editor is active at that moment, whatever state was
            // reported earlier.
            if (CurrentEditor != null)
            {
                CurrentEditor.Comment();
            }
        }
    }
}
