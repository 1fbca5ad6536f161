/*
 * Base class for an on-demand repository. Subclasses say where the repository lives and how to
 * connect and disconnect. Listing and looking up packages go to the shared
 * IOptionPackageRepositoryAccessor with the full name of RepositoryPath. The lookup result is
 * copied into a new OptionPackageCheckResult that carries this repository, so the caller learns
 * where a package was found.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Network;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    /// <summary>
    /// Named on-demand repository: where it is and how it is reached is left to the subclass; package lookups
    /// go to the option package repository accessor at the current repository path.
    /// </summary>
    public abstract class OnDemandOptionPackageRepositoryAccessorBase : IOnDemandOptionPackageRepositoryAccessor
    {
        private readonly IOptionPackageRepositoryAccessor optionPackageRepositoryAccessor;

        protected OnDemandOptionPackageRepositoryAccessorBase([NotNull] string repositoryName, [NotNull] IOptionPackageRepositoryAccessor optionPackageRepositoryAccessor)
        {
            // Both arguments are checked here, so later members never see a null name or a null
            // accessor.
            Name = repositoryName ?? throw new ArgumentNullException(nameof(repositoryName));
            this.optionPackageRepositoryAccessor = optionPackageRepositoryAccessor ?? throw new ArgumentNullException(nameof(optionPackageRepositoryAccessor));
        }

        public string Name { get; }

        public abstract bool IsLocalRepository { get; }

        /// <summary>
        /// A null RepositoryPath counts as not existing instead of throwing.
        /// </summary>
        public bool IsRepositoryExist => RepositoryPath?.Exists == true;

        public abstract IDirectoryInfo RepositoryPath { get; }

        public abstract OptionPackageRepositoryType RepositoryType { get; }

        public abstract NetworkConnectResult Connect();

        public abstract NetworkDisconnectResult Disconnect();

        /// <summary>
        /// RepositoryPath is read on every call, so a subclass may return a different path each
        /// time. It must not be null when packages are listed or looked up.
        /// </summary>
        public IEnumerable<string> GetOptionPackageNames() => optionPackageRepositoryAccessor.GetOptionPackageNames(RepositoryPath.FullName);

        public OptionPackageCheckResult IsOptionPackageExists(LandaliaOptionPackageName optionPackageName, Version version)
        {
            var result = optionPackageRepositoryAccessor.IsOptionPackageExists(RepositoryPath.FullName, optionPackageName, version);
            // Every field of the accessor's result is kept, and only the repository reference is
            // set to this instance.
            return new OptionPackageCheckResult(result.PackageAvailability, result.PackageFileInfo, result.Version, this, result.Exception);
        }
    }
}
