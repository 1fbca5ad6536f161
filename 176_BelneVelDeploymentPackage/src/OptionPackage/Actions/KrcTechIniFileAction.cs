/*
 * Writes a KrcTech.ini into the given folder during Execute. Its Version, Uninstall and Reinstall
 * sections point at InitialProjectSetup.exe with the option name as the Options argument.
 * Compensate deletes the file if it exists, and Initialize marks the action ChildrenModified so
 * that a failure rolls back the parent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Contracts.Deployment;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.DeploymentPackage.Installer;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    internal class KrcTechIniFileAction : InstallAction
    {
        private const bool GlobalAction = true;

        private readonly string optionName;
        private readonly string krcTechFolder;

        internal KrcTechIniFileAction(string optionName, string krcTechFolder)
            : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = optionName, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Config) }), nameof(InstallSequence.Config), krcTechFolder, (int)InstallSequence.Config, GlobalAction)
        {
            this.optionName = optionName;
            this.krcTechFolder = krcTechFolder;
        }

        /// <summary>
        /// The option name is inserted in quotes through invariant formatting. Empty strings become
        /// the blank lines between sections.
        /// </summary>
        private IEnumerable<string> FileContent
        {
            get
            {
                yield return "[Version]";
                yield return "Version=1.0";
                yield return string.Empty;
                yield return "[Uninstall]";
                yield return
                    @"UninstallExe=C:\KRC\UTIL\InitialProjectSetup\InitialProjectSetup.exe #UninstallIntegratedOptions Options=""{0}"" Backup".FormatInvariant(optionName);
                yield return string.Empty;
                yield return "[Reinstall]";
                yield return
                    @"ReinstallExe=C:\KRC\UTIL\InitialProjectSetup\InitialProjectSetup.exe #ReinstallIntegratedOptions Options=""{0}""".FormatInvariant(optionName);
            }
        }

        public override void Compensate()
        {
            WriteCompensating(this);
            var krcTechIniPath = new[] { krcTechFolder, "KrcTech.ini" }.PathCombine();
            // A missing file is only logged, so compensating before Execute ran, or running it
            // twice, does not fail.
            if (!File.Exists(krcTechIniPath))
            {
                WriteInfoToAllLogs("[{0}]\tFile {1} does not exist; finished compensating", Name, krcTechIniPath);
            }
            else
            {
                File.Delete(krcTechIniPath);
                WriteInfoToAllLogs("[{0}]\tFinished compensating", Name);
            }
        }

        public override void Execute(IInstallationSession session)
        {
            WriteExecuting(this);
            var krcTechIniPath = new[] { krcTechFolder, "KrcTech.ini" }.PathCombine();
            // Replaces any KrcTech.ini already in the folder. The folder itself is not created
            // here.
            File.WriteAllLines(krcTechIniPath, FileContent.ToArray());
            WriteInfoToAllLogs("[{0}]\tFile '{1}' created", Name, krcTechIniPath);
        }

        public override void Initialize(IInstallationSession environment)
        {
            // this seems to be the only possibility to ensure that the parent gets rolled back since the
            // ModificationType of this action is not parent modified by itself
            Modification = ModificationType.ChildrenModified;
        }
    }
}
