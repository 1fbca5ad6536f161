using JetBrains.Annotations;
using BelneVel.CoreUtil.DynamicLoading.Contracts;
using BelneVel.DeploymentPackage.Logging;

namespace BelneVel.DeploymentPackage.Installer
{
    public interface IOptionInstallationLoggable
    {
        /// <summary>
        /// Gets or sets the option installation logger.
        /// </summary>
        /// <value>The option installation logger.</value>
        [NotNull]
        [Imports]
        IOptionInstallationLogger OptionInstallationLogger { get; set; }
    }
}
