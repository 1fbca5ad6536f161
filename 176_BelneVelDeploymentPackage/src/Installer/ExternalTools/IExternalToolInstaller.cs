/*
 * Builds install actions from KOP file containers: one method for certificates, and one for
 * external tools that also needs the installation source and whether the controller is running.
 */
using System.Collections.Generic;

using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.DeploymentPackage.Installer.ExternalTools
{
    public interface IExternalToolInstaller
    {
        IEnumerable<InstallAction> CreateCertificatesAction(IEnumerable<IKopFileContainer> kopFileContainers, IOptionActionHandler optionActionHandler);

        IEnumerable<InstallAction> CreateExternalToolInstallActions(InstallationSource source, IEnumerable<IKopFileContainer> containers, bool isKrcRunning, IOptionActionHandler optionActionHandler);
    }
}
