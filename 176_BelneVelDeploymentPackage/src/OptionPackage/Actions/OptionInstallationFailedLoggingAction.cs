/*
 * Logs an installation failure summary when rolled back. It writes a warning naming the
 * installation action, the first sibling that was modified but not installed, and the package
 * installer's error number. Execute does nothing, and Initialize marks the action ChildrenModified
 * so that the parent is rolled back.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.Logging;
using BelneVel.Contracts.Deployment;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    internal class OptionInstallationFailedLoggingAction : InstallAction
    {
        private const bool GlobalAction = true;

        private readonly InstallationAction installationAction;

        internal OptionInstallationFailedLoggingAction(InstallationAction installationAction)
            : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = installationAction.ToString(), ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Option) }), nameof(InstallSequence.None), installationAction.ToString(), (int)InstallSequence.None, GlobalAction)
        {
            this.installationAction = installationAction;
        }

        public override void Compensate()
        {
            // Only Installation, Uninstallation and Update have messages; any other value throws
            // instead of logging.
            switch (installationAction)
            {
                case InstallationAction.Installation:
                    Log(LoggingCategory.Warning, "!Technology Setup failed!!!");
                    break;
                case InstallationAction.Uninstallation:
                    Log(LoggingCategory.Warning, "!Technology Remove failed!!!");
                    break;
                case InstallationAction.Update:
                    Log(LoggingCategory.Warning, "!Technology Update failed!!!");
                    break;
                default:
                    throw new ArgumentOutOfRangeException(installationAction.ToString());
            }

            // Scans the parent's children in order and reports the first one that changed
            // something but did not finish installing. If there is none, that line is left out.
            var notInstalledAction =
                Parent.Children.FirstOrDefault(
                    action => action.Modification != ModificationType.None && !action.IsInstalled);

            if (notInstalledAction != null)
            {
                Log(LoggingCategory.Info, ".Action failed = {0}", null, notInstalledAction);
            }

            // Logged whether or not a failed sibling was found.
            Log(LoggingCategory.Info, ".Return value = {0}", null, PackageInstaller.PackageInstallerErrorNumber);
        }

        public override void Execute(IInstallationSession session)
        {
            // intentionally empty
        }

        public override void Initialize(IInstallationSession environment)
        {
            // this seems to be the only possibility to ensure that the parent gets rolled back since the
            // ModificationType of this action is not parent modified by itself
            Modification = ModificationType.ChildrenModified;
        }
    }
}
