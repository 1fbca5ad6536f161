using System;
using JetBrains.Annotations;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.Dependencies;
using BelneVel.BrisaLio.OptionPackages.Logic;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels
{
	/// <summary>
	///     Checks and provides information about consistency and dependencies of packages.
	/// </summary>
	public class PackageChecker
	{
		/// <summary>
		///     Initializes a new instance of the <see cref="PackageChecker" /> class.
		/// </summary>
		/// <param name="dependencyChecker">The dependency checker.</param>
		/// <param name="consistencyChecker">The consistency checker.</param>
		/// <param name="extensionManagerDependencyChecker">IExtensionManagerDependencyChecker instance</param>
		public PackageChecker([NotNull] IDependencyChecker dependencyChecker, [NotNull] IConsistencyChecker consistencyChecker,
			[NotNull] IExtensionManagerDependencyChecker extensionManagerDependencyChecker)
		{
			// All three checkers are required, and a null one throws here rather than when it is
			// first used.
			DependencyChecker = dependencyChecker ?? throw new ArgumentNullException(nameof(dependencyChecker));
			ConsistencyChecker = consistencyChecker ?? throw new ArgumentNullException(nameof(consistencyChecker));
			ExtensionManagerDependencyChecker = extensionManagerDependencyChecker ?? throw new ArgumentNullException(nameof(extensionManagerDependencyChecker));
		}

		/// <summary>
		///     Gets the consistency checker.
		/// </summary>
		/// <value>
		///     The consistency checker.
		/// </value>
		public IConsistencyChecker ConsistencyChecker { get; }

		/// <summary>
		///     Gets the dependency checker.
		/// </summary>
		/// <value>
		///     The dependency checker.
		/// </value>
		public IDependencyChecker DependencyChecker { get; }

		/// <summary>
		///     Gets the IExtensionManagerDependencyChecker instance
		/// </summary>
		public IExtensionManagerDependencyChecker ExtensionManagerDependencyChecker { get; }
	}
}
