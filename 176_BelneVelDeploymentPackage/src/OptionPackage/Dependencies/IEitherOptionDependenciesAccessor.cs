using JetBrains.Annotations;
using System.Collections.Generic;
using BelneVel.AtomsServices.Interfaces.EitherOptionDependency;

namespace BelneVel.DeploymentPackage.OptionPackage.Dependencies
{
    /// <summary>
    /// Provides access to either-option dependencies.
    /// </summary>
    public interface IEitherOptionDependenciesAccessor {
        /// <summary>
        /// Gets the either option dependencies.
        /// </summary>
        /// <param name="option">The option.</param>
        IEnumerable<EitherOptionDependency> GetEitherOptionDependencies(LandaliaOptionPackage option);
    }
}
