/*
 * Saves a bundle together with its settings; instances come from IBundleSaveLogicFactory.
 */
using BelneVel.UpdateManager.BundleManagement.Model;

namespace BelneVel.UpdateManager.BundleManagement.Persistence
{
    public interface IBundleSaveLogic
    {
        void Save(IBundle bundle, IBundleSettings bundleSettings);
    }
}
