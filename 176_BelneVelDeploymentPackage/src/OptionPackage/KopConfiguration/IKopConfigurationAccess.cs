/*
 * Loads and saves a KopConfigurationContainer under a kop root path; NotNull marks the arguments
 * that callers must not pass as null.
 */
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage.KopConfiguration
{
    public interface IKopConfigurationAccess
    {
        KopConfigurationContainer Load([NotNull] string kopRootPath, string schemaVersion, bool verbose);

        void Save([NotNull] string kopRootPath, [NotNull] KopConfigurationContainer kopConfigurationContainer);
    }
}
