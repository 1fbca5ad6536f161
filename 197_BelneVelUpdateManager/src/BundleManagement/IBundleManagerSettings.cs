/*
 * Exposes the bundle manager's configuration section, which is annotated never null, together with
 * a resource path string.
 */
using JetBrains.Annotations;
using BelneVel.UpdateManager.Contracts;

namespace BelneVel.UpdateManager.BundleManagement
{
    public interface IBundleManagerSettings
    {
        [NotNull]
        BundleManagerConfigurationSection Configuration { get; }

        string ResourcePath { get; }
    }
}
