/*
 * Install action that backs up and rewrites the critical parameters through an
 * ICriticalParametersManager when the device reports changed ones. Its element info is not read
 * from a package: the constructor builds it for a fixed CritParams.xml config path. Initialize
 * must run first, because it fills ChangedCriticalParameters and sets Modification and
 * RequiredRight. Execute acts only when that list is non-empty, storing a backup path before it
 * writes. Compensate rolls back from that path.
 */
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.CriticalParameters;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.CriticalParameters;
using BelneVel.Contracts.Deployment;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.DeploymentPackage.Installer.Implementation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BelneVel.DeploymentPackage.Installer
{
    public class CriticalParametersCopyAction : ConfigCopyAction
    {
        private readonly ICriticalParametersManager criticalParametersManager;
        private string backupPath;
        /// <summary>
        /// Names of the parameters reported as changed in Initialize. While it is empty, Execute
        /// does nothing. It is only ever appended to here.
        /// </summary>
        internal List<string> ChangedCriticalParameters { get; }  = new List<string>();

        public CriticalParametersCopyAction([NotNull]ICriticalParametersManager criticalParametersManager) 
            : base(new PackageElementInfo(new ExternalFileManifest
            {
                Action = InstallSequence.Config.ToString(),
                ElementType = KrcElementType.Config.ToString(),
                ActionParameter = @"Config:\User\Common\CritParams.xml"
            }), 2001)
        {
            if (criticalParametersManager == null)
            {
                throw new ArgumentNullException(nameof(criticalParametersManager));
            }

            this.criticalParametersManager = criticalParametersManager;
        }

        public override void Compensate()
        {
            // If Execute returned early or never ran, backupPath is still null and is passed to
            // Rollback as null.
            criticalParametersManager.Rollback(backupPath);
        }

        public override void Execute(IInstallationSession environment)
        {
            if (!ChangedCriticalParameters.Any())
            {
                return;
            }

            // A random file name under the session backup folder makes clashes with other backups
            // there unlikely. The path is kept for Compensate.
            backupPath = Path.Combine(environment.BackupPath, Path.GetRandomFileName());
            // The backup is taken before the write so that Compensate has a state to roll back to.
            criticalParametersManager.Backup(backupPath);
            criticalParametersManager.RefreshProvidersAndWriteCriticalParameters(environment.GetDeviceController());
        }

        public override void Initialize(IInstallationSession environment)
        {
            // ToList evaluates the manager's result once, so it can be checked, logged and copied
            // without asking the device again.
            var changedCritParams = criticalParametersManager.RefreshProvidersAndGetChangedCriticalParameters(environment.GetDeviceController()).ToList();
            if (!changedCritParams.Any())
            {
                PackageInstallationLogger.WriteInfo("[CriticalParametersCopyAction] Action ignore: no changed critical parameters.");
                // With nothing changed, the action reports no modification and the list stays
                // empty, which turns the later Execute into a no-op.
                Modification = ModificationType.None;
                return;
            }

            PackageInstallationLogger.WriteInfo("[CriticalParametersCopyAction] Changed critical parameters:");
            changedCritParams.Select(x => x.Name).ForEach(parameternName => { PackageInstallationLogger.WriteInfo("[CriticalParametersCopyAction] - " + parameternName); });
            ChangedCriticalParameters.AddRange(changedCritParams.Select(x => x.Name));

            Modification = ModificationType.Install;
            // The initial-state session needs the network config activation right. Any other state
            // needs the project activation right.
            RequiredRight = environment.IsInitalState ? @"SafetyConfig.RequiredNetworkConfigActivationRight"
                                                       : @"CriticalParams.ProjectActivationRight";
            ElementInfo.Manifest.SubCategory = "CriticalParametersInstallCategory";
        }
    }
}
