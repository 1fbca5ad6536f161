/*
 * Rename for KRL editors. The check and the rename itself are delegated to KrlEditorCommands,
 * using the KRL editor's text area.
 */
using BelneVel.Editors.Krl.Commands;
using BelneVel.Editors.Krl;
using Syritia.Components;
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    using KrlEditor = BelneVel.Editors.Krl.KrlEditor;

    public class RenameCommand : TextEditorCommand
    {
        public RenameCommand(IUIFramework2 uiFramework2) : base(uiFramework2)
        {
            this.OriginalName = "KrlEditor.Rename";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // An attached debugger disables renaming whenever an editor is current. With no
            // editor, the type check below disables it anyway.
            if (CurrentEditor != null && HasAttachedDebugger()) return CommandStates.Disabled;

            var krlEditor = CurrentEditor as KrlEditor;
            if (krlEditor == null)
                return CommandStates.Disabled;

            // Once the editor is known to be a KrlEditor, whether a rename is possible is left to
            // KrlEditorCommands.CanRename.
            if (KrlEditorCommands.CanRename(krlEditor.TextArea))
                return CommandStates.Executable;

            return CommandStates.Disabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // Execution repeats neither the debugger check nor CanRename. It only requires the
            // current editor to be a KrlEditor.
            var krlEditor = CurrentEditor as KrlEditor;
            if (krlEditor == null)
                return;
            KrlEditorCommands.RenameExecute(krlEditor.TextArea, null);
            return;
        }
    }
}
