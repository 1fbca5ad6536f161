/*
 * Forwards saving to a different command depending on the active workspace. A map from workspace
 * name to command name is read once from configuration in the constructor. Each state query or
 * execution looks up the active workspace's system name, resolves the mapped command through the
 * command manager and delegates to it. With no active workspace, no mapping or a failed lookup,
 * the command is disabled and execution does nothing.
 */
using System;
using System.Collections.Generic;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.BrisaLio.Commands
{
    public class KUISaveWorkspaceCommand : Command
    {
        private readonly ISyritiaCommandManager commandManager;
        private readonly IWorkspaceManagement workspaceManagement;

        /// <summary>
        /// Keys are workspace system names and values are command names. A later configuration
        /// entry with the same workspace name overwrites an earlier one.
        /// </summary>
        private readonly Dictionary<string, string> commands = new Dictionary<string, string>();

        public KUISaveWorkspaceCommand(IWorkspaceManagement workspaceManagement,
                                       ISyritiaCommandManager commandManager,
                                       ISyritiaConfigurationService configurationService)
        {
            this.workspaceManagement = workspaceManagement;
            this.commandManager = commandManager;
            OriginalName = "BrisaLio.SaveWorkspace";
            ReadConfiguredCommands(configurationService);
        }

        private void ReadConfiguredCommands(ISyritiaConfigurationService configurationService)
        {
            // The configuration must come back as an array of entries; anything else leaves the
            // map empty.
            var cmds = configurationService.ReadConfiguration("BelneVel.BrisaLio.WorkspaceCommands") as WorkspaceCommandConfiguration[];
            if (cmds != null)
            {
                foreach (var command in cmds)
                {
                    commands[command.WorkspaceName] = command.Command;
                }
            }
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            var wsCommand = GetCommand();
            if (wsCommand == null)
            {
                return CommandStates.Disabled;
            }
            return wsCommand.GetCommandState(context, parameters);
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            var wsCommand = GetCommand();
            if (wsCommand == null)
            {
                return;
            }
            wsCommand.Execute(context, parameters);
        }

        private Command GetCommand()
        {
            if (workspaceManagement.ActiveWorkspace == null)
            {
                return null;
            }
            string commandName;
            if (commands.TryGetValue(workspaceManagement.ActiveWorkspace.SystemName, out commandName))
            {
                // An exception from resolving the command is logged and turned into null instead
                // of reaching the caller.
                try
                {
                    return commandManager.GetCommandInfo(commandName).Command;
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                }
            }
            return null;
        }
    }
}
