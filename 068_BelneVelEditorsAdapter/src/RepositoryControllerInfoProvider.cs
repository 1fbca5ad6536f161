/*
 * Builds a ControllerInfo from the active KRC connection of the repository that owns a path, or
 * from fixed defaults when no such connection is available.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace BelneVel.EditorsAdapter
{
    using AtomsServices.OptionHandling;

    using JetBrains.Annotations;

    using BelneVel.EditorsAdapter.Common;
    using BelneVel.WorkOnline.Contracts;

    internal class RepositoryControllerInfoProvider : IControllerInfoProvider
    {
        private readonly IRepositoryManager repositoryManager;

        public RepositoryControllerInfoProvider([NotNull] IRepositoryManager repositoryManager)
        {
            this.repositoryManager = repositoryManager ?? throw new ArgumentNullException(nameof(repositoryManager));
        }

        public IControllerInfo GetControllerInfo(string path)
        {
            var repository = repositoryManager.GetRepository(path);
            var connection = ((IConnectionManager)repository?.GetService(typeof(IConnectionManager)))?.GetActiveConnectionTarget() as IKrcConnectionTarget;

            // Reaching this branch means there is no repository, no connection manager, or an
            // active target that is not an IKrcConnectionTarget. Each case returns version 8.6,
            // KR_C4 and the options UserTech and LaserTech.
            if (connection == null)
            {
                return new ControllerInfo(
                    new Version(8, 6),
                    BelneVel.Contracts.DeviceInfo.ControllerType.KR_C4,
                    new List<string> { "UserTech", "LaserTech" });
            }
            else
            {
                var deviceInfo = connection.DeviceInfo;
                // Each option is named by its DisplayName, or by its Name when DisplayName is
                // null.
                var controllerInfo = new ControllerInfo(
                    ParseVersion(deviceInfo.FirmwareVersion),
                    PlatformDependencyFilter.GetControllerType(deviceInfo.Type),
                    deviceInfo.Options.Select(x => x.DisplayName ?? x.Name));

                return controllerInfo;
            }
        }

        public static Version ParseVersion(string version)
        {
            if (string.IsNullOrEmpty(version))
            {
                return null;
            }

            try
            {
                // Leading and trailing V or v are stripped, so "V8.6.7" becomes 8.6.7. Text such
                // as "8.6b", or a bare "V", makes the Version constructor throw, and the catch
                // returns null.
                return new Version(version.Trim('V', 'v'));
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
