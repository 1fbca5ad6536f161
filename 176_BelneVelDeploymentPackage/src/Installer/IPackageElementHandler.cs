using System.Collections.Generic;

using BelneVel.Contracts.Deployment;
using BelneVel.Atoms.Device;

namespace BelneVel.DeploymentPackage.Installer
{
    public interface IPackageElementHandler
    {

        /// <summary>
        /// Compare with HandlerPriority values. Higher numbers win when several handlers are
        /// responsible for an element.
        /// </summary>
        int Priority { get; }

        /// <summary>
        /// Creates actions that undo the installation actions when an install is rolled back.
        /// </summary>
        IList<InstallAction> CreateCompensationActions(IList<PackageElementInfo> infoList, IInstallationSession strategy);

        IList<InstallAction> CreateInstallationActions(IList<PackageElementInfo> infoList, IInstallationSession session);

        /// <summary>
        /// Creates the post installation actions.
        /// </summary>
        /// <param name="infoList">The element infos.</param>
        /// <param name="session">The session with all required information for creating the actions.</param>
        /// <returns>The created action list.</returns>
        IList<PostAction> CreatePostInstallationActions(IList<PackageElementInfo> infoList, IInstallationSession session);

        /// <summary>
        /// Actions to run before the main installation actions.
        /// </summary>
        IList<InstallAction> CreatePreInstallationActions(IList<PackageElementInfo> infoList, IInstallationSession session);

        bool IsInstallationAllowed(ExternalFileManifest manifest);

        /// <summary>
        /// Used to choose a handler for each element, together with Priority.
        /// </summary>
        bool IsResponsibleForElement(PackageElementInfo elementInfo, IInstallationSession session);

    }
}
