/*
 * Go-to-definition for KRL editors only. Any other editor type, or none, leaves the command
 * disabled. Both the check and the jump are delegated to GoToDefinition, using the KRL editor's
 * text area.
 */
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.Editors.Common;
using BelneVel.Editors.Krl.Commands;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    public class GoToDefinitionCommand : TextEditorCommand
    {
        public GoToDefinitionCommand(IUIFramework2 uiFramework2) : base(uiFramework2)
        {
            this.OriginalName = "KrlEditor.GoToDefinition";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            var krlEditor = CurrentEditor as Editors.Krl.KrlEditor;
            if (krlEditor != null && GoToDefinition.CanGoToDefinition(krlEditor.TextArea))
                return CommandStates.Executable;

            return CommandStates.Disabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            var krlEditor = CurrentEditor as Editors.Krl.KrlEditor;
            // Execution does not repeat CanGoToDefinition. It only requires the current editor to
            // be a KrlEditor.
            if (krlEditor != null)
                GoToDefinition.GoToDefinitionExecute(krlEditor.TextArea, null);
        }
    }
}
