/*
 * Declares a schema updater with a message, an icon resource name, a progress step count, a
 * ShouldUpdate check and an Update that reports through IProgress.
 */
using Syritia.Components;

namespace BelneVel.Common.OptionPackage.SchemaUpdate
{
    public interface IOptionPackageStoreUpdater
    {
        string Message { get; }

        string IconResourceName { get; }

        int GetProgressSteps();

        bool ShouldUpdate();

        void Update(IProgress progress);
    }
}
