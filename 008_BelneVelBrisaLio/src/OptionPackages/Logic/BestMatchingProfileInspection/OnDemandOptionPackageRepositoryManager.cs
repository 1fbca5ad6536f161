/*
 * Keeps an ordered list of option package repository accessors that mirrors the repository list in
 * the profile switch configuration, and lets callers add, insert, remove, search and purge those
 * repositories. Every public operation first reloads the list from the configuration: an accessor
 * is reused when its name matches a configured entry case-insensitively, a new one is made through
 * the factory otherwise, and accessors whose entries are gone get disconnected. Changes go to the
 * in-memory list and are then written back to the configuration at the same index. Package lookups
 * connect to repositories in configured order and keep only the chosen repository connected. Work
 * is guarded by one lock, which is reentrant on the same thread, so the nested reloads inside
 * locked sections do not deadlock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Validation;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement;

namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection
{
    /// <summary>
    ///   Provides APIs to update temporary option package repositories.
    /// </summary>
    public class OnDemandOptionPackageRepositoryManager : IOnDemandOptionPackageRepositoryManager
    {
        private readonly IFileSystemAccess fileSystemAccess;
        private readonly IOnDemandOptionPackageRepositoryFactory onDemandOptionPackageRepositoryFactory;
        /// <summary>
        /// Order follows the configured repository order, and that order is the search order used
        /// by IsOptionPackageExist.
        /// </summary>
        private readonly List<IOnDemandOptionPackageRepositoryAccessor> optionPackageRepositories;
        private readonly IProfileSwitchConfigurationAccessor profileSwitchConfigurationAccessor;
        private readonly IRepositoryLocationAnalyzer repositoryLocationAnalyzer;

        /// <summary>
        /// Guards the accessor list and each read-modify-write of the configuration; C# lock is
        /// reentrant for the owning thread, so locked methods can call LoadRepositoriesFromConfig
        /// or DisconnectRepositories.
        /// </summary>
        private readonly object syncObject = new object();
        private readonly IUncPathValidator uncPathValidator;

        /// <summary>
        ///   Initializes a new instance of the <see cref="OnDemandOptionPackageRepositoryManager" /> class.
        /// </summary>
        /// <param name="profileSwitchConfigurationAccessor">
        ///   The profile profileSwitchConfigurationAccessor.
        /// </param>
        /// <param name="fileSystemAccess">
        ///   The file system access.
        /// </param>
        /// <param name="onDemandOptionPackageRepositoryFactory">
        ///   The on demand option package repository accessor factory.
        /// </param>
        /// <param name="uncPathValidator">
        ///   UNC validator service.
        /// </param>
        /// <param name="repositoryLocationAnalyzer">
        ///   The option package repository path analyzer.
        /// </param>
        public OnDemandOptionPackageRepositoryManager([NotNull] IProfileSwitchConfigurationAccessor profileSwitchConfigurationAccessor, [NotNull] IFileSystemAccess fileSystemAccess, [NotNull] IOnDemandOptionPackageRepositoryFactory onDemandOptionPackageRepositoryFactory, [NotNull] IUncPathValidator uncPathValidator, [NotNull] IRepositoryLocationAnalyzer repositoryLocationAnalyzer)
        {
            this.profileSwitchConfigurationAccessor = profileSwitchConfigurationAccessor
                ?? throw new ArgumentNullException(nameof(profileSwitchConfigurationAccessor));
            this.fileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException(nameof(fileSystemAccess));
            this.onDemandOptionPackageRepositoryFactory = onDemandOptionPackageRepositoryFactory
                ?? throw new ArgumentNullException(nameof(onDemandOptionPackageRepositoryFactory));
            this.uncPathValidator = uncPathValidator
                ?? throw new ArgumentNullException(nameof(uncPathValidator));
            this.repositoryLocationAnalyzer = repositoryLocationAnalyzer
                ?? throw new ArgumentNullException(nameof(repositoryLocationAnalyzer));

            // The capacity of 2 is only an initial size; the list grows as needed.
            optionPackageRepositories = new List<IOnDemandOptionPackageRepositoryAccessor>(2);
            // Fills the list at construction so the first read already matches the stored
            // configuration.
            LoadRepositoriesFromConfig();
        }

        /// <summary>
        ///   Gets the available option package repositories.
        /// </summary>
        /// <returns>
        ///   The collection of the available option package repositories.
        /// </returns>
        public IEnumerable<IOnDemandOptionPackageRepositoryAccessor> OptionPackageRepositories
        {
            get
            {
                // Every read rebuilds the list from the stored configuration. Accessors of
                // repositories that are still configured are kept, so connection state is carried
                // over between reads. Accessors for new entries are created through the factory.
                LoadRepositoriesFromConfig();
                // Hands out the internal list itself rather than a copy, so callers see the state
                // left by the latest reload.
                return optionPackageRepositories;
            }
        }

        /// <summary>
        ///   Adds an option package repository to the end of the repository list.
        /// </summary>
        /// <param name="repositoryInfo">
        ///   The repository info.
        /// </param>
        public void AddRepository([NotNull] OptionPackageRepositoryInfo repositoryInfo)
        {
            if (repositoryInfo == null)
            {
                throw new ArgumentNullException(nameof(repositoryInfo));
            }

            // Validation runs before the lock, so a bad path is rejected without reloading or
            // touching the configuration.
            ValidateRepositoryInfo(repositoryInfo);

            lock (syncObject)
            {
                LoadRepositoriesFromConfig();

                EnsureRepositoryNotExist(repositoryInfo);
                // Passing the current count appends: with two repositories loaded, the new one
                // goes to index 2 in both the list and the configuration.
                InsertRepository(optionPackageRepositories.Count, repositoryInfo);
            }
        }

        /// <summary>
        ///   Inserts an option package repository into the repository list at the specified index.
        /// </summary>
        /// <param name="position">
        ///   The index.
        /// </param>
        /// <param name="repositoryInfo">
        ///   The repository info.
        /// </param>
        public void InsertRepository(int position, [NotNull] OptionPackageRepositoryInfo repositoryInfo)
        {
            if (repositoryInfo == null)
            {
                throw new ArgumentNullException(nameof(repositoryInfo));
            }

            ValidateRepositoryInfo(repositoryInfo);

            lock (syncObject)
            {
                LoadRepositoriesFromConfig();

                // Valid positions run from 0 to Count inclusive; with two repositories, 0, 1 and 2
                // are accepted and 3 throws.
                if (position < 0 || position > optionPackageRepositories.Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(position), "The index must be in tha range of the collection.");
                }

                EnsureRepositoryNotExist(repositoryInfo);
                var repositoryAccessor = onDemandOptionPackageRepositoryFactory.CreateRepository(
                    repositoryInfo.RepositoryName);

                // List and configuration get the same index; this lines up because the reload just
                // rebuilt the list from the configuration in its order.
                optionPackageRepositories.Insert(position, repositoryAccessor);
                AddRepositoryToConfiguration(position, repositoryInfo);
            }
        }

        /// <summary>
        ///   Checks option package existence and availability.
        /// </summary>
        /// <param name="name">
        ///   The option package name.
        /// </param>
        /// <param name="version">
        ///   The option package version.
        /// </param>
        /// <returns>
        ///   An availability.
        /// </returns>
        public OptionPackageCheckResult IsOptionPackageExist(LandaliaOptionPackageName name, Version version)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            if (version == null)
            {
                throw new ArgumentNullException(nameof(version));
            }

            lock (syncObject)
            {
                // Read once, only to learn the update strategy for this whole search.
                var profileSwitchConfiguration = profileSwitchConfigurationAccessor.GetConfiguration();

                // An empty configuration gives NotAvailable straight away, so lastCheckResult is
                // always set when the loop is reached.
                if (!OptionPackageRepositories.Any())
                {
                    return new OptionPackageCheckResult(OptionPackageAvailability.NotAvailable);
                }

                var checkResults = new List<OnDemandCheckResult>();
                OptionPackageCheckResult lastCheckResult = null;
                foreach (var opRepoAccessor in OptionPackageRepositories)
                {
                    // Each repository is connected before it is queried; ones that do not have the
                    // package are disconnected again below.
                    opRepoAccessor.Connect();
                    lastCheckResult = opRepoAccessor.IsOptionPackageExists(name, version);

                    if (lastCheckResult.Availability == OptionPackageAvailability.Available
                        || lastCheckResult.Availability == OptionPackageAvailability.DifferentVersionAvailable)
                    {
                        // With the First strategy the earliest repository holding the package wins
                        // and later ones are never contacted. Example: A lacks it, B has 1.2, C
                        // has 1.5; A is disconnected and B's result is returned while B stays
                        // connected.
                        if (profileSwitchConfiguration.UpdateStrategy == OnDemandOptionPackageUpdateStrategy.First)
                        {
                            return lastCheckResult;
                        }

                        // Under any other strategy each hit is kept, along with its
                        // still-connected accessor, so the best one can be picked after the loop.
                        checkResults.Add(new OnDemandCheckResult(opRepoAccessor, lastCheckResult));
                        DebugLogger.WriteInfo("General", $"Option package '{name}, {version}' was found in repository named {opRepoAccessor.Name}.");
                    }
                    else
                    {
                        opRepoAccessor.Disconnect();
                    }

                    if (lastCheckResult.Exception != null)
                    {
                        DebugLogger.WriteError(lastCheckResult.Exception);
                    }
                    else
                    {
                        DebugLogger.WriteWarning("General", $"Option package '{name}, {version}' was not found in repository named {opRepoAccessor.Name}.");
                    }
                }

                DebugLogger.WriteWarning("General", $"Option package '{name}, {version}' was not found in any repository.");
                // Picks the highest package version. Same example without First: B (1.2) and C
                // (1.5) sort as C, B, so B is disconnected and C's result is returned.
                // OrderByDescending is stable, so on equal versions the earlier repository wins.
                var checkResultsOrdered = checkResults.OrderByDescending(x => x.CheckResult.PackageVersion).ToArray();

                // Every hit but the winner is disconnected, leaving at most one repository
                // connected after the call.
                checkResultsOrdered.Skip(1).ForEach(x => x.RepositoryAccessor.Disconnect());

                var result = checkResultsOrdered.FirstOrDefault();
                if (result != null)
                {
                    return result.CheckResult;
                }

                // When no repository had the package, the result of the last repository checked is
                // returned, including any exception it carried.
                return lastCheckResult;
            }
        }

        /// <summary>
        ///   Removes an option package repository from the repository list.
        /// </summary>
        /// <param name="repositoryName">
        ///   The repository name.
        /// </param>
        public void RemoveRepository([NotNull] string repositoryName)
        {
            if (repositoryName == null)
            {
                throw new ArgumentNullException(nameof(repositoryName));
            }

            lock (syncObject)
            {
                LoadRepositoriesFromConfig();

                // Names are matched case-insensitively, the same way the reload matches accessors
                // to configuration entries.
                var position = optionPackageRepositories.FindIndex(x =>  x.Name.Equals(repositoryName, StringComparison.InvariantCultureIgnoreCase));
                if (position < 0)
                {
                    throw new InvalidOperationException("The repository with name '" + repositoryName + "' was not found.");
                }

                // Disconnected before it is dropped, since the accessor is no longer reachable
                // through the list afterwards.
                optionPackageRepositories[position].Disconnect();
                optionPackageRepositories.RemoveAt(position);

                RemoveRepositoryFromConfiguration(repositoryName);
            }
        }

        /// <summary>
        ///   Disconnects all repositories.
        /// </summary>
        public void DisconnectRepositories()
        {
            // Enumerating the property reloads the list first, so the disconnect calls go to the
            // accessors held after that reload.
            lock (syncObject)
            {
                foreach (var r in OptionPackageRepositories)
                {
                    r.Disconnect();
                }
            }
        }

        /// <summary>
        ///   Removes temporary repositories from the storage and repository list.
        /// </summary>
        public void Purge()
        {
            int i = 0;

            LoadRepositoriesFromConfig();

            lock (syncObject)
            {
                LoadRepositoriesFromConfig();
                // Closes every connection, after another reload, before any temporary directory is
                // deleted.
                DisconnectRepositories();

                // The index only advances for repositories that are kept, because removing an
                // entry shifts the next one into the current slot. Example: [Temporary, X, AdHoc]
                // with X of another type removes Temporary at 0, skips X to reach 1, then removes
                // AdHoc and ends with [X].
                while (i < optionPackageRepositories.Count)
                {
                    IOnDemandOptionPackageRepositoryAccessor repository = optionPackageRepositories[i];
                    switch (repository.RepositoryType)
                    {
                        case OptionPackageRepositoryType.LocalAdHoc:
                            RemoveRepository(i);
                            break;
                        case OptionPackageRepositoryType.LocalTemporary:
                            // Deletion failures are swallowed and logged, so the entry is still
                            // removed from the list and the configuration.
                            TryRemoveRepositoryFromFilesystem(repository);
                            RemoveRepository(i);
                            break;
                        default:
                            i++;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Loads the stored configuration, inserts the entry at the given index and writes the
        /// whole configuration back.
        /// </summary>
        private void AddRepositoryToConfiguration(int position, OptionPackageRepositoryInfo repositoryInfo)
        {
            var router = this.profileSwitchConfigurationAccessor.GetConfiguration();
            var repositories = router.Repositories;

            // Remove old occurance.
            int oldIndex = repositories.GetFirstIndexOf(x => x.RepositoryName == repositoryInfo.RepositoryName);
            if (oldIndex >= 0)
            {
                DebugLogger.WriteInfo("General", "OnDemandOptionPackageRepositoryManager: A repository '" + repositoryInfo.RepositoryName + "' to be added is already in the configuration so it will be removed.");
                repositories.RemoveAt(oldIndex);
            }

            // Add.
            repositories.Insert(position, repositoryInfo);

            DebugLogger.WriteInfo("General", "OnDemandOptionPackageRepositoryManager: A repository '" + repositoryInfo.RepositoryName + "' has been added to the configuration.");
            this.profileSwitchConfigurationAccessor.WriteConfiguration(router);
        }

        /// <summary>
        /// Rejects a repository whose name, or whose path, is already in the loaded list; both
        /// comparisons ignore case.
        /// </summary>
        private void EnsureRepositoryNotExist(OptionPackageRepositoryInfo repositoryInfo)
        {
            if (this.optionPackageRepositories.FirstOrDefault(x => x.Name.Equals(repositoryInfo.RepositoryName, StringComparison.InvariantCultureIgnoreCase)) != null)
            {
                throw new InvalidOperationException("A repository with name '" + repositoryInfo.RepositoryName + "' already added.");
            }

            // Accessors without a path are skipped; the new path string is compared with the
            // accessor's full path name.
            if (this.optionPackageRepositories.FirstOrDefault(x => x.RepositoryPath != null && x.RepositoryPath.FullName.Equals(repositoryInfo.RepositoryPath, StringComparison.InvariantCultureIgnoreCase)) != null)
            {
                throw new InvalidOperationException("A repository with path '" + repositoryInfo.RepositoryPath + "' already added.");
            }
        }

        /// <summary>
        /// Rebuilds the list in configuration order. Example: loaded [A, B] and configured [b, C]
        /// gives [B, new C]; B keeps its accessor because names match ignoring case, C comes from
        /// the factory and A is disconnected.
        /// </summary>
        private void LoadRepositoriesFromConfig()
        {
            lock (syncObject)
            {
                var previousRepositories = this.optionPackageRepositories.ToList();
                this.optionPackageRepositories.Clear();
                var repositories = this.profileSwitchConfigurationAccessor.GetConfiguration().Repositories;
                foreach (var repositoryInfo in repositories)
                {
                    var repository = previousRepositories.FirstOrDefault(x => x.Name.Equals(repositoryInfo.RepositoryName, StringComparison.InvariantCultureIgnoreCase));
                    if (repository != null)
                    {
                        // Removing the match stops a later entry from reusing the same accessor
                        // and keeps it out of the disconnect step below.
                        previousRepositories.Remove(repository);
                    }
                    else
                    {
                        repository = this.onDemandOptionPackageRepositoryFactory.CreateRepository(repositoryInfo.RepositoryName);
                    }

                    this.optionPackageRepositories.Add(repository);
                }

                // What remains belongs to repositories no longer configured, so their connections
                // are closed as they are dropped.
                previousRepositories.ForEach(x => x.Disconnect());
            }
        }

        /// <summary>
        /// Used by Purge; removes the entry from the configuration by name, then from the list at
        /// the same index, without disconnecting it, since Purge has already disconnected every
        /// repository.
        /// </summary>
        private void RemoveRepository(int index)
        {
            var repository = optionPackageRepositories[index];
            RemoveRepositoryFromConfiguration(repository.Name);
            optionPackageRepositories.RemoveAt(index);
        }

        private void RemoveRepositoryFromConfiguration(string repositoryName)
        {
            var router = this.profileSwitchConfigurationAccessor.GetConfiguration();
            var repositories = router.Repositories;

            // A missing entry only logs a warning; the configuration is written back either way.
            int oldIndex = repositories.GetFirstIndexOf(x => x.RepositoryName.Equals(repositoryName, StringComparison.InvariantCultureIgnoreCase));
            if (oldIndex >= 0)
            {
                repositories.RemoveAt(oldIndex);
            }
            else
            {
                DebugLogger.WriteWarning("General", "OnDemandOptionPackageRepositoryManager: Repository could not be removed from config because it does not exists in it.");
            }

            this.profileSwitchConfigurationAccessor.WriteConfiguration(router);
        }

        /// <summary>
        /// Deletes the repository's directory through the file system abstraction; any exception
        /// becomes a warning so the purge can go on.
        /// </summary>
        private void TryRemoveRepositoryFromFilesystem(IOnDemandOptionPackageRepositoryAccessor optionPackageRepositoryAccessor)
        {
            try
            {
                this.fileSystemAccess.DeleteDirectory(optionPackageRepositoryAccessor.RepositoryPath.FullName, true);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteWarning("General", "OnDemandOptionPackageRepositoryManager: Temporary repository with name '" + optionPackageRepositoryAccessor.Name + "' could not be removed from the filesystem. Error: " + ex.Message + ".");
            }
        }

        private void ValidateRepositoryInfo(OptionPackageRepositoryInfo repositoryInfo)
        {
            // A blank path is rejected before either validator sees it.
            if (repositoryInfo.RepositoryPath.IsNullOrWhiteSpace())
            {
                throw new InvalidOperationException("Invalid repository info. The path is missing.");
            }

            // The path passes if it is a valid local repository or, failing that, a valid UNC
            // path; the UNC validator is only asked when the local check fails.
            if (!repositoryLocationAnalyzer.IsValidLocalRepository(repositoryInfo.RepositoryPath)
                && !uncPathValidator.ValidateUncPath(repositoryInfo.RepositoryPath))
            {
                throw new InvalidOperationException("The repository's path is invalid. Local or UNC path must be specified.");
            }
        }

        /// <summary>
        /// Pairs a check result with the accessor that produced it, so that after sorting by
        /// version the losing repositories can be disconnected.
        /// </summary>
        private class OnDemandCheckResult
        {
            public readonly OptionPackageCheckResult CheckResult;
            public readonly IOnDemandOptionPackageRepositoryAccessor RepositoryAccessor;

            public OnDemandCheckResult([NotNull] IOnDemandOptionPackageRepositoryAccessor repositoryAccessor, [NotNull] OptionPackageCheckResult checkResult)
            {
                RepositoryAccessor = repositoryAccessor ?? throw new ArgumentNullException(nameof(repositoryAccessor));
                CheckResult = checkResult ?? throw new ArgumentNullException(nameof(checkResult));
            }
        }
    }
}
