namespace BelneVel.DeploymentPackage.OptionPackage
{
    using BelneVel.CoreUtil.ExceptionHandling;
    using BelneVel.DeploymentPackage.Installer.ExternalTools;
    using BelneVel.DeploymentPackage.Logging;

    /// <summary>
    /// Interface for executing a Windows Installer MSI
    /// </summary>
    public interface IWindowsInstallerStarter
    {
        /// <summary>
        /// Executes a Windows Installer MSI as part of an atom
        /// </summary>
        /// <param name="msiExecution">The <see cref="MsiExecution"/> class providing the validated msi execution values</param>
        /// <param name="logPath">The logfile path from the execution</param>
        /// <param name="externalToolName">Name of external tool (e.g. Visual Studio)</param>
        /// <param name="actionName">Name of the atom step</param>
        /// <param name="logger">A logger which is used for the log file.</param>
        /// <returns>Returns information about the installation</returns>
        MessageInfo ExecuteMsiExecution(MsiExecution msiExecution, string logPath, string externalToolName, string actionName, IOptionInstallationLogger logger);
    }
}
