/*
 * Base for merge commands that run a preferred external tool directly. The preferred tool is the
 * first registered quick command for the tool type and file that reports Enabled. The state is
 * taken from a wrapped collection command looked up by name.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
    using System.Linq;
    using Syritia.Components;
    using Syritia.UIFramework;
    using BelneVel.AtomsServices;
    using BelneVel.Diff.MergeTools.DataContracts;
    using BelneVel.WorkOnline.Contracts;

    public abstract class MergeToolQuickCommand : MergeToolCommand
    {

        /// <summary>
        /// The third base argument is built from the name and context; for example, command name
        /// Merge with context SynchronizeDialog gives Merge.PreferredTool.SynchronizeDialog.
        /// </summary>
        protected MergeToolQuickCommand(WorkOnlineWorkVisualComponent component, string commandName, string context)
            : base(component, commandName, $"{commandName}.PreferredTool.{context}")
        { }

        public ISyritiaCommandManager CommandManager => Component.CommandManager;

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            return GetWrappedCommandState(context, parameters);
        }

        protected Command GetPreferredToolCommand(IFile file, object[] parameters)
        {
            if (file == null)
            {
                return null;
            }

            var service = Component.GetServiceSafe<IExternalToolOnlineService>();
            var commandInfos = service.GetCommands<MergeToolQuickCommand>(ToolType, file.FullPath);
            if (commandInfos.Any() == false)
            {
                return null;
            }

            // Each candidate is asked for its state with this command as the context; the result
            // is null when no candidate is enabled.
            return commandInfos.FirstOrDefault(x => x.Command.GetCommandState(this, parameters) == CommandStates.Enabled)?.Command;
        }

        protected CommandStates GetWrappedCommandState(object context, params object[] parameters)
        {
            var file = GetSelectedFile(context, parameters);

            if (file != null)
            {
                var service = Component.GetServiceSafe<IExternalToolOnlineService>();
                var collectionCommand = (CollectionCommand)CommandManager.GetCommandInfo(WrappedCommandName).Command;
                var anyCommands = service.GetCommands<MergeToolQuickCommand>(ToolType, file.FullPath).Any();
                // Without any registered quick command for this file the state is Disabled, even
                // if the collection command would be enabled.
                if (anyCommands)
                {
                    return collectionCommand.GetCommandState(context, parameters);
                }
            }

            return CommandStates.Disabled;
        }

        protected override void OnExecuteOverride(object context, params object[] parameters)
        {
            Command command = this.GetPreferredToolCommand(GetSelectedFile(context, parameters), parameters);
            // Does nothing when no preferred command was found.
            command?.Execute(context, parameters);
        }
    }
}
