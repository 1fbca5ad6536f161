/*
 * Defines the SimulateDebugging text-editor command. Its state depends only on the kind of the
 * current editor: enabled for a KrlEditor, hidden for anything else.
 */
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.EditorsAdapter.Common.Commands;
using BelneVel.Editors.Krl;

namespace BelneVel.EditorsAdapter.Commands
{
    public class SimulateDebuggingCommand : TextEditorCommand
    {
        public SimulateDebuggingCommand(IUIFramework2 uiFramework)
            : base(uiFramework)
        {
            this.OriginalName = "SimulateDebugging";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // is yields false for null, so with no current editor the command is hidden.
            if (this.CurrentEditor is KrlEditor)
            {
                return CommandStates.Enabled;
            }

            return CommandStates.Hidden;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
        }
    }
}
