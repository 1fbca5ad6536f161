/*
 * Abstract base for handlers that turn package elements into pre-installation, installation,
 * post-installation and compensation actions within an installation session. Subclasses supply the
 * priority, the responsibility and permission checks, and the per-element factories. The base
 * builds the compensation list by mapping each element info to one action, and sends logging
 * through PackageInstallationLogger with the settable logger.
 */
namespace BelneVel.DeploymentPackage.Installer
{
    using Implementation;
    using BelneVel.Atoms.Device;
    using Logging;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public abstract class PackageElementHandler : IPackageElementHandler, IOptionInstallationLoggable
    {
        public abstract int Priority
        {
            get;
        }

        /// <summary>
        /// Log and LogError pass this value straight to PackageInstallationLogger, so it should be
        /// assigned before a subclass logs.
        /// </summary>
        public IOptionInstallationLogger OptionInstallationLogger
        {
            get;
            set;
        }

        public abstract IList<InstallAction> CreateInstallationActions(IList<PackageElementInfo> infoList, IInstallationSession session);

        /// <summary>
        /// Creates the compensation actions.
        /// </summary>
        /// <param name="infos">The information actions.
        /// Must contains only elements of packageElements.</param>
        /// <param name="session">The session.</param>
        /// <exception cref="System.ArgumentNullException">infos</exception>
        public IList<InstallAction> CreateCompensationActions(IList<PackageElementInfo> infos, IInstallationSession session)
        {
            if (infos == null)
            {
                throw new ArgumentNullException("infos", "Infos must not be null!");
            }

            // Capacity equals infos.Count because exactly one compensation action is produced per
            // element.
            var compensationActions = new List<InstallAction>(infos.Count);
            // Keeps input order, so three infos give three actions in the same order. The session
            // is narrowed with "as", so a session that is not a ProjectInstallationSession reaches
            // CreateCompensationAction as null instead of throwing here.
            compensationActions.AddRange(
                infos.Select(
                    elementInfo =>
                    this.CreateCompensationAction(elementInfo, session as ProjectInstallationSession)));
            return compensationActions;
        }

        public abstract IList<PostAction> CreatePostInstallationActions(IList<PackageElementInfo> infoList, IInstallationSession session);

        public abstract IList<InstallAction> CreatePreInstallationActions(IList<PackageElementInfo> infoList, IInstallationSession session);

        public abstract bool IsInstallationAllowed(ExternalFileManifest manifest);

        public abstract bool IsResponsibleForElement(PackageElementInfo elementInfo, IInstallationSession session);

        protected string ElementType
        {
            get;
            set;
        }

        /// <summary>
        /// Called by CreateCompensationActions once per element, with the session already narrowed
        /// and therefore possibly null.
        /// </summary>
        protected abstract InstallPackageElementAction CreateCompensationAction(PackageElementInfo elementInfo, ProjectInstallationSession session);

        protected abstract InstallPackageElementAction CreateInstallationAction(PackageElementInfo elementInfo, IInstallationSession session);

        protected abstract PostAction CreatePostInstallationAction(PackageElementInfo elementInfo, IInstallationSession session);

        protected abstract InstallAction CreatePreInstallationAction(PackageElementInfo elementInfo, IInstallationSession session);

        /// <summary>
        /// Logs the specified message.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="message">The message.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="parameters">The parameters.</param>
        protected void Log(LoggingCategory category, string message, int? id, params object[] parameters)
        {
            // Forwards the category, message, optional identifier and format parameters together
            // with this handler's logger, so subclasses need not pass the logger themselves.
            PackageInstallationLogger.Log(this.OptionInstallationLogger, category, message, id, parameters);
        }

        protected void LogError(Exception exception)
        {
            // Forwards the exception with this handler's logger, in the same way as Log.
            PackageInstallationLogger.LogError(this.OptionInstallationLogger, exception);
        }
    }
}
