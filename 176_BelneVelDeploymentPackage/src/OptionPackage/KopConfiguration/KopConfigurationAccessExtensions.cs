using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage.KopConfiguration
{
    /// <summary>
    /// Shorter calls of <see cref="IKopConfigurationAccess"/>.
    /// </summary>
    public static class KopConfigurationAccessExtensions
    {
        /// <summary>
        /// Loads the package configuration without verbose logging.
        /// </summary>
        public static KopConfigurationContainer Load(this IKopConfigurationAccess kopConfigurationAccess, [NotNull] string kopRootPath, string schemaVersion)
        {
            return kopConfigurationAccess.Load(kopRootPath, schemaVersion, false);
        }
    }
}
