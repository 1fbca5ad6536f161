/*
 * Combines two delete commands behind the standard Edit.Delete name. The repository delete is
 * checked first and the selection delete second, both when reporting the enabled state and when
 * choosing the single command that runs.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
    using Syritia.Components;

    public class DeleteCommand : TreeNodeCommand
    {
        public const string CommandName = "Edit.Delete";
        private readonly DeleteRepositoryCommand deleteRepositoryCommand;
        private readonly DeleteSelectionCommand deleteSelectionCommand;

        public DeleteCommand(WorkOnlineWorkVisualComponent component, DeleteRepositoryCommand deleteRepositoryCommand, DeleteSelectionCommand deleteSelectionCommand) : base(component)
        {
            this.deleteRepositoryCommand = deleteRepositoryCommand;
            this.deleteSelectionCommand = deleteSelectionCommand;
            OriginalName = CommandName;
        }

        protected override CommandStates GetCommandStateOverride(object context, object[] parameters)
        {
            // The command is enabled when either wrapped command is enabled, and disabled only
            // when both report something other than Enabled.
            if (deleteRepositoryCommand.GetCommandState(context, parameters) == CommandStates.Enabled)
            {
                return CommandStates.Enabled;
            }

            if (deleteSelectionCommand.GetCommandState(context, parameters) == CommandStates.Enabled)
            {
                return CommandStates.Enabled;
            }

            return CommandStates.Disabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // States are queried again at execution time in the same order. When both are enabled
            // only the repository delete runs, and when neither is, nothing happens.
            if (deleteRepositoryCommand.GetCommandState(context, parameters) == CommandStates.Enabled)
            {
                deleteRepositoryCommand.Execute(context, parameters);
            }
            else if (deleteSelectionCommand.GetCommandState(context, parameters) == CommandStates.Enabled)
            {
                deleteSelectionCommand.Execute(context, parameters);
            }
        }
    }
}
