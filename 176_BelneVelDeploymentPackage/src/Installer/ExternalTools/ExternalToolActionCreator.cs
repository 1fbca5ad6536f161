using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.Actions;
using BelneVel.DeploymentPackage.OptionPackage.ExternalTools;

namespace BelneVel.DeploymentPackage.Installer.ExternalTools
{
    /// <summary>
    /// Creates the install actions in the order for which the external option should be installed and executed.
    /// Before options, after options, silent updates.
    /// </summary>
    public class ExternalToolActionCreator : IExternalToolActionCreator
    {
        /// <summary>
        /// Creates install actions for all options which are executing external tools.
        /// </summary>
        /// <param name="executions">The executions.</param>
        /// <param name="optionActionHandler">The option action handler.</param>
        public IEnumerable<InstallAction> CreateInstallActions(IEnumerable<OptionMsiExecutionContainer> executions, IOptionActionHandler optionActionHandler)
        {
            var windowsInstallerStarter = optionActionHandler.OptionActionOperationContext.WindowsInstallerStarter;

            var index = 0;
            // The executions are ordered asc. by installation action, the install actions need to be sorted by leveling and not by installation action.
            foreach (var executionContainer in executions.OrderBy(x => x.InstallationAction))
            {
                // The index follows the installation-action ordering, so it breaks ties within one
                // dependency level.
                var subIndex = index++;
                var externalToolExecutionTime = executionContainer.ExternalToolExecutionTime;
                // The dependency level dominates the ordering. For example, level 2 at loop index
                // 5 gives sequence 205. Indices above 99 would overlap the next level.
                var sequence = executionContainer.OptionDependencyLevel * 100 + subIndex;
                var optionInstallationLogger = optionActionHandler.OptionInstallationLoggerFactory.GetLoggerInstance(executionContainer.OptionDescription, executionContainer.InstallationAction);
                var currentInstallSequenceDependingOnAction = CalculateInstallSequenceForOptionSetupAction(externalToolExecutionTime);
                // An uninstallation is treated as part of a silent update when the same tool also
                // has an update in this batch.
                var isSilentUpdate = IsSilentUpdate(executionContainer, executions);

                yield return new ExecuteExternalToolAction(executionContainer, windowsInstallerStarter, optionInstallationLogger, currentInstallSequenceDependingOnAction, sequence, isSilentUpdate);
            }
        }

        private static InstallSequence CalculateInstallSequenceForOptionSetupAction(ExternalToolExecutionTime executionTime)
        {
            switch (executionTime)
            {
                case ExternalToolExecutionTime.AfterOptionSetup:
                    return InstallSequence.ExternalToolAfterOption;
                case ExternalToolExecutionTime.BeforeOptionSetup:
                    return InstallSequence.ExternalToolBeforeOption;
                default:
                    // Execution times other than before or after the option setup are rejected.
                    throw new ArgumentOutOfRangeException(nameof(executionTime), executionTime, null);
            }
        }

        private static bool IsSilentUpdate(OptionMsiExecutionContainer executionContainer, IEnumerable<OptionMsiExecutionContainer> executions)
        {
            return executionContainer.InstallationAction == InstallationAction.Uninstallation &&
                   executions.Any(exe => exe.ExternalToolName == executionContainer.ExternalToolName && exe.InstallationAction == InstallationAction.Update);
        }
    }
}
