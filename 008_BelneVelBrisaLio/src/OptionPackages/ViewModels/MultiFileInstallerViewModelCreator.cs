using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.Dependencies;
using BelneVel.Common.OptionPackage;
using BelneVel.BrisaLio.OptionPackages.Logic;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels
{
	/// <summary>
	/// Implementation of <see cref="IMultiFileInstallerViewModelCreator"/>.
	/// </summary>
	public class MultiFileInstallerViewModelCreator : IMultiFileInstallerViewModelCreator
	{
		/// <summary>
		/// Creates the MultiFileInstallerViewModel.
		/// </summary>
		/// <param name="consistencyChecker">The consistency checker.</param>
		/// <param name="kopFileInfoBuilder">The kop file info builder.</param>
		/// <param name="extensionManagerDependencyChecker">The extension manager dependency checker.</param>
		/// <param name="kopFileInstallerFactory">The kop file installer factory.</param>
		/// <param name="dependencyChecker">The dependency checker.</param>
		/// <param name="optionProfileUtils">The option profile utils.</param>
		/// <returns>The created MultiFileInstallerViewModel.</returns>
		public MultiFileInstallerViewModel Create(IConsistencyChecker consistencyChecker,
			IKopFileInfoBuilder kopFileInfoBuilder, IExtensionManagerDependencyChecker extensionManagerDependencyChecker, IKopFileInstallerFactory kopFileInstallerFactory, IDependencyChecker dependencyChecker, OptionProfileUtils optionProfileUtils)
		{
			// This only forwards its arguments; it adds no null checks of its own, so any checking
			// is left to the MultiFileInstallerViewModel constructor.
			return new MultiFileInstallerViewModel(consistencyChecker, kopFileInfoBuilder, extensionManagerDependencyChecker, kopFileInstallerFactory, dependencyChecker, optionProfileUtils);
		}
	}
}
