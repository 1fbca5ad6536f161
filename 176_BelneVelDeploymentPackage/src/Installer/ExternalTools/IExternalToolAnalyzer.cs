/*
 * Turns the external tool executions gathered for options into analyzed executions, whose type the
 * MSI container creator accepts.
 */
using System.Collections.Generic;


namespace BelneVel.DeploymentPackage.Installer.ExternalTools
{
    public interface IExternalToolAnalyzer
    {
        IEnumerable<OptionAnalyzedExternalToolExecution> GetAnalyzedExecutions(IEnumerable<OptionExternalToolExecution> optionExternalToolExecutions);
    }
}
