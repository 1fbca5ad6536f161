/*
 * Opening behavior for importing a technology: dependency updates are always requested and always
 * reported as required, and updating to the current version depends on the constructor flag.
 */
using System.Linq;
using Syritia.Components;
using BelneVel.AFApplicationCore.UnitTesting.Mocks;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.Common.OptionPackage.OptionPackageBehavior
{
    public class OpenOptionPackageImportTechnologyBehavior : IOpenOptionPackageBehavior
    {
        private readonly IProgress progress;
        private readonly bool shouldMoveFiles;

        public OpenOptionPackageImportTechnologyBehavior(bool shouldMoveFiles)
        {
            this.shouldMoveFiles = shouldMoveFiles;
            this.progress = new ProgressMock();
        }

        public IProgress Progress
        {
            get { return progress; }
        }

        public bool ShouldUpdateDependenciesIfRequired
        {
            get { return true; }
        }

        public bool ShouldUpdateToCurrentVersion(OptionPackageUpdateInfo updateInfo)
        {
            // Both conditions must hold, so if shouldMoveFiles is false or updateInfo has no
            // updaters, the package keeps its old version.
            return this.shouldMoveFiles && updateInfo.Updaters.Any();
        }

        public bool IsUpdateDependenciesRequired(OptionData metadata)
        {
            return true;
        }
    }
}
