using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement
{
    /// <summary>
    /// Provides access to the option repositories of the OnDemand interface.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Pay attention that the relative sequence within this class shouldn't be changed, in order
    /// to reproduce the correct sequence of order of the repositories.
    /// </para> 
    /// </remarks>
    public interface IOnDemandOptionPackageRepositoryManager
    {
        /// <summary>
        /// Gets the option package repositories.
        /// </summary>
        IEnumerable<IOnDemandOptionPackageRepositoryAccessor> OptionPackageRepositories { get; }

        /// <summary>
        /// Adds a new repository.
        /// </summary>
        void AddRepository([NotNull] OptionPackageRepositoryInfo repositoryInfo);

        /// <summary>
        /// Disconnects all repositories.
        /// </summary>
        void DisconnectRepositories();

        /// <param name="position"></param>
        /// <param name="repositoryInfo"></param>
        void InsertRepository(int position, [NotNull] OptionPackageRepositoryInfo repositoryInfo);

        /// <summary>
        /// Determines whether there is an option package with the specified name and version.
        /// </summary>
        OptionPackageCheckResult IsOptionPackageExist([NotNull] LandaliaOptionPackageName name, [NotNull] System.Version version);

        /// <summary>
        /// Purges the option repositories.
        /// </summary>
        void Purge();

        /// <summary>
        /// Removes a repository.
        /// </summary>
        void RemoveRepository([NotNull] string repositoryName);
    }
}
