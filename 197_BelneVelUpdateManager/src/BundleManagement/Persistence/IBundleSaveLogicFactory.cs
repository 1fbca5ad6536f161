/*
 * Creates the save logic suited to the given bundle settings, which must be non-null.
 */
using JetBrains.Annotations;
using BelneVel.UpdateManager.BundleManagement.Model;

namespace BelneVel.UpdateManager.BundleManagement.Persistence
{
    public interface IBundleSaveLogicFactory
    {
        IBundleSaveLogic CreateBundleSaveLogic([NotNull] IBundleSettings bundleSettings);
    }
}
