/*
 * Installs the external tools an option package declares, using the package configuration that
 * kopConfigurationAccess loads from the archive. Only tools with WorkVisual startup executions for
 * the execution time given at construction are handled. Each such tool has its folder extracted to
 * destinationPath/<tool name>, and each of its executions installs an MSI through msiexec, waiting
 * for the process to end. For the Prepare time the folder is deleted again afterwards. Before each
 * tool the status message is switched to that tool's name and listeners are notified. Nothing is
 * installed when the option profile manager returns an option of the same name for inactive
 * profiles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.ExternalTools;
using BelneVel.DeploymentPackage.OptionPackage.KopConfiguration;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
using BelneVel.BrisaLio.Properties;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.AFApplicationCore.Contracts;


namespace BelneVel.BrisaLio.OptionPackages.Logic.InstallationActions
{
    using Resources = BelneVel.BrisaLio.Properties.Resources;
    /// <summary>
    /// Installer for external tools in kop files.
    /// </summary>
    public class InstallationExternalTools : InstallationBase
    {
        /// <summary>
        /// Ends with a slash; ExtractTool removes all but that last slash, so entry names keep a
        /// leading separator.
        /// </summary>
        private const string ExternalToolsRoot = "ExternalTools/Controller/";
        /// <summary>
        /// Fixed at construction; it filters executions, decides whether a RebootNeeded exit code
        /// is accepted and whether extracted files are deleted.
        /// </summary>
        private readonly ExternalToolExecutionTime externalToolExecutionTime;
        private readonly IKopConfigurationAccess kopConfigurationAccess;
        private readonly IOptionProfileManager optionProfileManager;
        private readonly IProcessStarter processStarter;
        /// <summary>
        /// Starts empty, so StatusMessage read before the first tool is formatted with an empty
        /// name.
        /// </summary>
        private string externalToolName = string.Empty;

        public InstallationExternalTools(IProcessStarter processStarter, IKopConfigurationAccess kopConfigurationAccess, ExternalToolExecutionTime externalToolExecutionTime, IOptionProfileManager optionProfileManager)
        {
            this.externalToolExecutionTime = externalToolExecutionTime;
            this.processStarter = processStarter;
            this.kopConfigurationAccess = kopConfigurationAccess;
            this.optionProfileManager = optionProfileManager;
        }

        public override string StatusMessage
        {
            // Formatted on every read, so it always names the tool Install set last.
            get { return string.Format(Resources.TxtExternalToolName, this.externalToolName); }
        }

        /// <summary>
        /// Installs external tools.
        /// </summary>
        /// <param name="zipFile">Reference to the used zipFile.</param>
        /// <param name="destinationPath">Path for new option.</param>
        /// <param name="kopInfoToInstall">Reference to the kopFile.</param>
        public override void Install(ZipFile zipFile, string destinationPath, IKopFileInfo kopInfoToInstall)
        {
            // Skips when GetOptions, filtered by option name and by profiles that are not active,
            // returns anything; the comparison uses string.Equals, so it is case-sensitive.
            if (this.IsOptionAlreadyInstalled(kopInfoToInstall))
            {
                DebugLogger.WriteInfo("General", "Option " + kopInfoToInstall.Name + " is already installed. External tools won't be installed");
                return;
            }

            // Only tools that carry at least one WorkVisual startup execution for the current
            // execution time are considered; the count of this filtered array is what decides which
            // execution is the last one.
            ExternalToolMetaData[] tools = this.kopConfigurationAccess.Load(zipFile.Name, kopInfoToInstall.Metadata.SchemaVersion)
                .ExternalTools.Where(tool => tool.ExternalToolExecutions.OfType<WorkVisualExternalToolExecutionMetaData>()
                    .Any(exec => exec.Type == ExternalToolExecutionType.Startup && exec.ExecutionTime == this.externalToolExecutionTime)).ToArray();
            // Tools run in configuration order; index is also needed to recognise the very last
            // execution.
            for (int index = 0; index < tools.Length; index++)
            {
                ExternalToolMetaData tool = tools[index];
                // The name is set before the event is raised, so handlers reading StatusMessage
                // see the new tool.
                this.externalToolName = tool.Name;
                this.OnStatusMessageChanged();
                // Same filter as for tools, so it yields exactly the executions that run for this
                // tool.
                WorkVisualExternalToolExecutionMetaData[] workVisualExecutions = tool.ExternalToolExecutions.OfType<WorkVisualExternalToolExecutionMetaData>()
                    .Where(exec => exec.Type == ExternalToolExecutionType.Startup && exec.ExecutionTime == this.externalToolExecutionTime).ToArray();
                if (workVisualExecutions.Length > 0)
                {
                    // Extraction happens once per tool, before any of its MSIs runs.
                    ExtractTool(zipFile, destinationPath, tool);
                }
                for (int execIndex = 0; execIndex < workVisualExecutions.Length; execIndex++)
                {
                    WorkVisualExternalToolExecutionMetaData execution = workVisualExecutions[execIndex];
                    // True only for the final execution of the final tool: with 2 tools, the
                    // second having 3 executions, only index 1 with execIndex 2 gives true.
                    bool isLastExec = index + 1 == tools.Length && execIndex + 1 == workVisualExecutions.Length;
                    this.InstallMsi(kopInfoToInstall.Name, execution, tool, destinationPath, isLastExec);
                }
                // For Prepare, the extracted tool folder is removed once all its executions have
                // finished.
                if (this.externalToolExecutionTime == ExternalToolExecutionTime.Prepare && workVisualExecutions.Length > 0)
                {
                    DeleteExtractedFiles(destinationPath, tool);
                }
            }
        }

        public override void Uninstall(string kopPath, IKopFileInfo kopFileInfo)
        {
        }

        /// <summary>
        /// Deletes the extracted files of an external tool.
        /// </summary>
        /// <remarks>Do not use with other than AF behavior.</remarks>
        /// <param name="destinationPath">Directory path the tool was extracted to.</param>
        /// <param name="tool">External tool info that determines which directory is deleted.</param>
        private static void DeleteExtractedFiles(string destinationPath, ExternalToolMetaData tool)
        {
            // Recursive delete of destinationPath/<tool name>, the folder ExtractTool filled.
            Directory.Delete(Path.Combine(destinationPath, tool.Name), true);
        }

        private static void ExtractTool(ZipFile zipFile, string destinationPath, ExternalToolMetaData tool)
        {
            // The trailing slash keeps a tool named Tool from matching entries of a folder named
            // ToolX; case is ignored.
            string sourceFolder = ExternalToolsRoot + tool.Name + "/";
            // The matches are materialized first, so the set is fixed before the loop rewrites
            // each entry's FileName.
            foreach (ZipEntry entry in zipFile.Entries.Where(entry => entry.FileName.StartsWith(sourceFolder, StringComparison.InvariantCultureIgnoreCase)).ToList())
            {
                // Removes 23 of the 24 root characters: ExternalTools/Controller/Tool/a.msi
                // becomes /Tool/a.msi, placing files under destinationPath\Tool, where InstallMsi
                // looks for the startup file.
                entry.FileName = entry.FileName.Remove(0, ExternalToolsRoot.Length - 1);
                // Checked on the rewritten name, so an entry holding .. segments that would land
                // outside destinationPath throws InvalidDataException before anything is written.
                EnsureInsideDirectory(destinationPath, entry.FileName);
                // Attributes stored in the archive are replaced, so the written files carry normal
                // attributes.
                entry.Attributes = FileAttributes.Normal;
                entry.Extract(destinationPath);
            }
        }

        private static void EnsureInsideDirectory(string directory, string entryName)
        {
            // A separator is appended to both paths, so C:\dest\ does not count as a prefix of
            // C:\dest2\.
            string baseDir = Path.GetFullPath(string.IsNullOrEmpty(directory) ? "." : directory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Leading separators are trimmed first, so /Tool/a.msi is resolved relative to the
            // base rather than the drive root.
            string fullPath = Path.GetFullPath(Path.Combine(baseDir, entryName.TrimStart('/', '\\'))) + Path.DirectorySeparatorChar;
            // Rooted names such as C:\x are rejected, as is any resolved path that does not start
            // with the base, compared without regard to case.
            if (Path.IsPathRooted(entryName.TrimStart('/', '\\')) || !fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException(string.Format("Entry '{0}' lies outside of the target directory.", entryName));
            }
        }

        /// <summary>
        /// Installs an msi at a instruction time defined in the DMF.
        /// </summary>
        /// <remarks>Do not use with other than AF behavior.</remarks>
        /// <param name="execution">Execution info for an external tool.</param>
        /// <param name="externalTool">External tool info.</param>
        /// <param name="basePath">Kops extract path.</param>
        /// <param name="lastExecution">Last MSI-Installer to run.</param>
        /// <exception cref="ExtensionInstallerException">Is thrown, when external tools need a reboot during install step.</exception>
        /// <exception cref="ExtensionInstallerException">Is thrown, when the external tool installation fails.</exception>
        private void InstallMsi(string optionName, BaseExternalToolExecutionMetaData execution, ExternalToolMetaData externalTool, string basePath, bool lastExecution)
        {
            if (!string.IsNullOrEmpty(execution.Arguments))
            {
                // Environment variables are resolved by the process starter and written back into
                // the execution's Arguments.
                execution.Arguments = this.processStarter.ResolveEnvironmentVariables(execution.Arguments);
            }

            // msiexec is taken from the Windows system folder rather than searched on PATH.
            string msiExecPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "msiexec.exe");
            string startupMsiPath = StringExtensions.PathCombine(basePath, externalTool.Name, execution.Startup);
            // Command line is /i "<msi>" /norestart REBOOT=ReallySuppress followed by the
            // arguments; the process exit code is cast to WindowsInstallerErrorCode.
            var exitCode = (WindowsInstallerErrorCode)this.processStarter.StartProcessAndWaitForExit(msiExecPath, "/i \"" + startupMsiPath + "\" /norestart REBOOT=ReallySuppress " + execution.Arguments);
            switch (exitCode)
            {
                // RebootNeeded fails the installation unless it is the last execution in the
                // Prepare time; this guarded case must stay ahead of the plain one below.
                case WindowsInstallerErrorCode.RebootNeeded when this.externalToolExecutionTime != ExternalToolExecutionTime.Prepare || !lastExecution:
                    throw new ExtensionInstallerException(string.Format(Resources.ErrorExternalToolInstallationRequiresReboot, execution.Startup, optionName), null)
                    {
                        Arguments = new[] { execution.Startup, optionName }, ResourceKey = () => Resources.ErrorExternalToolInstallationRequiresReboot
                    };
                // Reached only for the last Prepare execution; the code is accepted without
                // setting the reboot flag.
                case WindowsInstallerErrorCode.RebootNeeded:
                    break;
                case WindowsInstallerErrorCode.SuccessRebootNeeded:
                    // Flags a reboot, readable through IsRebootNeeded; installation continues.
                    this.SetRebootNeeded();
                    break;
                default:
                    // Every other code except Success throws, naming the option and the startup
                    // file.
                    if (exitCode != WindowsInstallerErrorCode.Success)
                    {
                        throw new ExtensionInstallerException(string.Format(Resources.ErrorExtensionInstallationExternalTool, optionName, execution.Startup), null)
                        {
                            Arguments = new[] { optionName, execution.Startup },
                            ResourceKey = () => Resources.ErrorExtensionInstallationExternalTool
                        };
                    }
                    break;
            }
        }

        private bool IsOptionAlreadyInstalled(IKopFileInfo kopFileInfo)
        {
            // Any match counts; the option name is compared case-sensitively.
            return this.optionProfileManager.GetOptions(option => option.Name.Equals(kopFileInfo.Name), profile => !profile.IsActive).Any();
        }
    }
}
