/*
 * Starts in-place renaming by putting the solution view's structure control into label-edit mode.
 * Renaming is offered only inside a SolutionView that has a structure control and exactly one
 * selected object.
 */
using Syritia.Components;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.Controls;
using Syritia.ObjectStoreUI.Properties;
using Syritia.ObjectStoreUI.Views;

namespace Syritia.ObjectStoreUI.Commands
{
    public class RenameCommand : ObjectStoreUICommand
    {
        public RenameCommand(ObjectStoreUIComponent component) : base(component) 
        {
            OriginalName = "Edit.Rename";
        }
        public RenameCommand(IObjectStoreUI2 objectStoreUI) : this((ObjectStoreUIComponent)objectStoreUI) { }


        protected override void OnExecute(object? context, params object?[] parameters)
        {
            SolutionView? solutionView = context as SolutionView;
            // Outside a SolutionView, or without a structure control, execution does nothing.
            if (solutionView != null && solutionView.StructureViewControl != null)
                solutionView.StructureViewControl.BeginLabelEdit();
        }

        public override CommandStates GetCommandState(object? context, params object?[] parameters)
        {
            SolutionView? solutionView = context as SolutionView;
            // Zero selected objects and two selected objects both give None; only a Length of
            // exactly 1 enables the command.
            if (solutionView == null || solutionView.StructureViewControl == null || GetSelectedObjects().Length != 1)
                return CommandStates.None;

            return CommandStates.Enabled;
        }
    }

}
