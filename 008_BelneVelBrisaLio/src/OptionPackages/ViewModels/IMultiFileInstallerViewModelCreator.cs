/*
 * Builds a MultiFileInstallerViewModel from six collaborators: a consistency checker, a Kop file
 * info builder, an extension manager dependency checker, a Kop file installer factory, a
 * dependency checker and OptionProfileUtils.
 */
using JetBrains.Annotations;
using BelneVel.Common.OptionPackage;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.Dependencies;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;

using BelneVel.BrisaLio.OptionPackages.Logic;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels
{
    public interface IMultiFileInstallerViewModelCreator
    {
        /// <summary>
        /// Every parameter is annotated NotNull, so callers must supply all six. The result is the
        /// concrete view model type, not an interface.
        /// </summary>
        MultiFileInstallerViewModel Create([NotNull] IConsistencyChecker consistencyChecker,
                                           [NotNull] IKopFileInfoBuilder kopFileInfoBuilder,
                                           [NotNull] IExtensionManagerDependencyChecker extensionManagerDependencyChecker,
                                           [NotNull] IKopFileInstallerFactory kopFileInstallerFactory,
                                           [NotNull] IDependencyChecker dependencyChecker, [NotNull] OptionProfileUtils optionProfileUtils);
    }
}
