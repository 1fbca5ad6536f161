/*
 * Redoes the last undone edit in the current editor. The command is enabled only when the editor
 * can redo and has no MultiSegmentInputHandler service.
 */
using Syritia.Components;
using ICSharpCode.AvalonEdit;
using BelneVel.Editors.Common;
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    /// <summary>
    /// Command to redo the user's last undo operation.
    /// </summary>
    public class RedoCommand : TextEditorCommand
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public RedoCommand(IUIFramework2 uiFramework2 ) : base(uiFramework2)
        {
            this.OriginalName = "Edit.Redo";
        }

        #endregion Constructors

        #region TextEditorCommand members

        /// <summary>
        /// Gets the current state of this command in a given context.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            if (this.CurrentEditor != null && this.CurrentEditor.CanRedo)
            {
                // While the editor provides a MultiSegmentInputHandler, the command stays disabled
                // even though CanRedo is true.
                if (this.CurrentEditor.GetService<MultiSegmentInputHandler>() == null)
                {
                    return CommandStates.Executable;
                }

                return CommandStates.Disabled;
            }

            return CommandStates.Disabled;
        }

        #endregion TextEditorCommand members

        protected override void OnExecute(object context, params object[] parameters)
        {
            // Execution checks only the editor and CanRedo, not the MultiSegmentInputHandler
            // condition, so a direct call can still redo while that handler is present.
            if (this.CurrentEditor != null && this.CurrentEditor.CanRedo)
            {
                this.CurrentEditor.Redo();
            }
        }
    }
}
