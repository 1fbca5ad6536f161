using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.AtomsServices.Interfaces.EitherOptionDependency;

namespace BelneVel.DeploymentPackage.OptionPackage.Dependencies
{
    /// <summary>
    /// Validates the dependencies of option packages.
    /// </summary>
    public interface IDependencyValidator {
        /// <summary>
        /// Collects the option packages that have circular dependencies.
        /// </summary>
        /// <param name="options">The options.</param>
        IEnumerable<IEnumerable<LandaliaOptionPackage>> CollectCircularDependencies(
            IEnumerable<LandaliaOptionPackage> options);

        /// <summary>
        /// Collects the option packages with missing dependencies.
        /// </summary>
        /// <param name="options">The options.</param>
        IEnumerable<Tuple<LandaliaOptionPackage, IEnumerable<Dependency>>>
            CollectMissingDependencies(IEnumerable<LandaliaOptionPackage> options);

        /// <summary>
        /// Collects the missing dependencies.
        /// </summary>
        /// <param name="option">The option.</param>
        /// <param name="options">The options.</param>
        IEnumerable<Dependency> CollectMissingDependencies(
                        LandaliaOptionPackage option, IEnumerable<LandaliaOptionPackage> options);

        /// <summary>
        /// Collects the option packages with missing either-option dependencies.
        /// </summary>
        /// <param name="options">The options.</param>
        IEnumerable<Tuple<LandaliaOptionPackage, IEnumerable<EitherOptionDependency>>>
            CollectMissingEitherOptionDependencies(IEnumerable<LandaliaOptionPackage> options);

        /// <summary>
        /// Collects the missing either option dependencies.
        /// </summary>
        /// <param name="option">The option.</param>
        /// <param name="options">The options.</param>
        IEnumerable<EitherOptionDependency> CollectMissingEitherOptionDependencies(
                        LandaliaOptionPackage option, IEnumerable<LandaliaOptionPackage> options);

        /// <summary>
        /// Collects the option packages with not supported dependencies.
        /// </summary>
        /// <param name="options">The options.</param>
        IEnumerable<Tuple<LandaliaOptionPackage, IEnumerable<Dependency>>>
            CollectNotSupportedDependencies(IEnumerable<LandaliaOptionPackage> options);

        /// <summary>
        /// Collects the not supported dependencies.
        /// </summary>
        /// <param name="option">The option.</param>
        /// <param name="options">The options.</param>
        IEnumerable<Dependency> CollectNotSupportedDependencies(
                        LandaliaOptionPackage option, IEnumerable<LandaliaOptionPackage> options);
    }
}
