using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.DeploymentPackage.Logging;

namespace BelneVel.DeploymentPackage.Installer
{
    /// <summary>
    /// Creates installation actions for package elements and appends them to children. The optional
    /// logger may be null.
    /// </summary>
    public interface IPackageElementActionHandler
    {
        /// <summary>
        /// Adds the specified element infos to the strategy.
        /// </summary>
        /// <param name="packageElementInfos">The element infos.</param>
        /// <param name="children"></param>
        /// <param name="addPreInstallationActionsToSession"></param>
        /// <param name="addPostInstallationActionsToSession"></param>
        /// <param name="session">The strategy.</param>
        /// <param name="logger"></param>
        /// <param name="doNotExecuteCompensateActions"></param>
        void AddActionsToChildren([NotNull] IList<PackageElementInfo> packageElementInfos,
            List<InstallAction> children,
            bool addPreInstallationActionsToSession,
            bool addPostInstallationActionsToSession,
            [NotNull] IInstallationSession session, IOptionInstallationLogger logger = null, bool doNotExecuteCompensateActions = false);
    }
}
