/*
 * Marks an option package being replaced by another version as an update or a downgrade, without
 * doing any work of its own. Execute and Compensate do nothing. The constructor builds a label of
 * the form "name (Vold) -> (Vnew)" and chooses the resource key. Initialize flags the modification
 * as UpdateDowngrade and, on a running controller with no pending reboot, sets reinit requests for
 * both packages.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.Deployment;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.DeploymentPackage.Installer;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    /// <summary>
    /// Action to prepare option update or downgrade.
    /// </summary>
    internal class UpdateOptionAction : InstallAction, ICustomModifiedElementAction
    {
        private const bool GlobalAction = true;
        private readonly IKopFileContainer uninstallKopFileContainer;
        private readonly IKopFileContainer installedKopFileContainer;

        internal UpdateOptionAction([NotNull] IKopFileContainer uninstallKopFileContainer,
                                    [NotNull] IKopFileContainer installedKopFileContainer)
            : base(new PackageElementInfo(new ExternalFileManifest
                                          {
                                              Action = $"{uninstallKopFileContainer.OptionName} (V{uninstallKopFileContainer.OptionVersion.NormalizeVersion().ToString(3)}) -> (V{installedKopFileContainer.OptionVersion.NormalizeVersion().ToString(3)})",
                                              ElementType = nameof(KrcElementType.Option)
                                          }),
                   nameof(InstallSequence.UpdateOption),
                   $"{uninstallKopFileContainer.OptionName} (V{uninstallKopFileContainer.OptionVersion.NormalizeVersion().ToString(3)}) -> (V{installedKopFileContainer.OptionVersion.NormalizeVersion().ToString(3)})",
                   7625,
                   true)
        {
            if (uninstallKopFileContainer == null)
            {
                throw new ArgumentNullException(nameof(uninstallKopFileContainer));
            }

            if (installedKopFileContainer == null)
            {
                throw new ArgumentNullException(nameof(installedKopFileContainer));
            }

            // The InstallAction property returns this same instance.
            InstallAction = this;
            this.uninstallKopFileContainer = uninstallKopFileContainer;
            this.installedKopFileContainer = installedKopFileContainer;
            // Equal versions count as an update, so 1.0.0 to 1.0.0 gets "Update". "Downgrade" is
            // chosen only when the new version is strictly lower.
            if (installedKopFileContainer.OptionVersion >= uninstallKopFileContainer.OptionVersion)
            {
                ResourceKey = "Update";
            }
            else
            {
                ResourceKey = "Downgrade";
            }
        }

        /// <inheritDoc />
        public override void Compensate()
        {
        }

        /// <inheritDoc />
        public override void Execute(IInstallationSession session)
        {
        }

        /// <inheritDoc />
        public override void Initialize(IInstallationSession session)
        {
            // Set before the running check, so it applies even when the controller is off.
            Modification = ModificationType.UpdateDowngrade;
            if (!session.IsKrcRunning)
            {
                return;
            }

            // With a reboot pending, neither package gets a reinit request. Otherwise the new
            // package is handled first, then the old one.
            if (!session.RebootRequestedBeforeActivation)
            {
                ReinitHelper.SetReinitRequestIfRequired(session, installedKopFileContainer);
                ReinitHelper.SetReinitRequestIfRequired(session, uninstallKopFileContainer);
            }
        }

        /// <inheritDoc />
        public InstallAction InstallAction { get; }

        /// <inheritDoc />
        public string ResourceKey { get; set; }
    }
}
