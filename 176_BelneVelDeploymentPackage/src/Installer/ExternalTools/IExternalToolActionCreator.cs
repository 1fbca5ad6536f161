/*
 * Turns MSI execution containers into install actions, using the given option action handler to
 * build them.
 */
using System.Collections.Generic;

using BelneVel.DeploymentPackage.OptionPackage;


namespace BelneVel.DeploymentPackage.Installer.ExternalTools
{
    public interface IExternalToolActionCreator
    {
        IEnumerable<InstallAction> CreateInstallActions(IEnumerable<OptionMsiExecutionContainer> executions, IOptionActionHandler optionActionHandler);
    }
}
