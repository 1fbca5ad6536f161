/*
 * Declares settings used when opening a package: a progress sink, a flag for updating
 * dependencies, and checks for updating to the current version and for whether metadata needs a
 * dependency update.
 */
using Syritia.Components;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.Common.OptionPackage.OptionPackageBehavior
{
    public interface IOpenOptionPackageBehavior
    {
        IProgress Progress { get; }

        bool ShouldUpdateDependenciesIfRequired { get; }

        bool ShouldUpdateToCurrentVersion(OptionPackageUpdateInfo updateInfo);

        bool IsUpdateDependenciesRequired(OptionData metadata);
    }
}
