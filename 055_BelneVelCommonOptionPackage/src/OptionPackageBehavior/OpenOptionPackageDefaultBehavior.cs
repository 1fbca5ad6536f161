/*
 * Supplies the default answers when an option package is opened: it never updates to the current
 * version or updates dependencies, but still asks DependencyManager whether a dependency update
 * would be required.
 */
using Syritia.Components;
using BelneVel.AFApplicationCore.UnitTesting.Mocks;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.DeploymentPackage.OptionPackage.Dependencies;

namespace BelneVel.Common.OptionPackage.OptionPackageBehavior
{
    public class OpenOptionPackageDefaultBehavior : IOpenOptionPackageBehavior
    {
        private readonly IProgress progress;

        public OpenOptionPackageDefaultBehavior()
        {
            // The progress object is created once here, and Progress returns that same instance
            // every time.
            this.progress = new ProgressMock();
        }

        public IProgress Progress
        {
            get { return progress; }
        }

        public bool ShouldUpdateDependenciesIfRequired
        {
            get { return false; }
        }

        public bool ShouldUpdateToCurrentVersion(OptionPackageUpdateInfo updateInfo)
        {
            return false;
        }

        public bool IsUpdateDependenciesRequired(OptionData metadata)
        {
            return DependencyManager.IsUpdateForDependenciesRequired(metadata);
        }
    }
}
