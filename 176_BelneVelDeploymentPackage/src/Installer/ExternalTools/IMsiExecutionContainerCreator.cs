/*
 * Groups analyzed external tool executions into MSI execution containers, the input type of
 * IExternalToolActionCreator.
 */
using System.Collections.Generic;


namespace BelneVel.DeploymentPackage.Installer.ExternalTools
{
    public interface IMsiExecutionContainerCreator
    {
        IList<OptionMsiExecutionContainer> CreateMsiExecutionContainers(ICollection<OptionAnalyzedExternalToolExecution> analyzedExecutions);
    }
}
