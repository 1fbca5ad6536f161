using JetBrains.Annotations;
using BelneVel.CoreUtil.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement.OptionPackageFinder
{
    /// <summary>
    /// Searches with all option package finders and returns the found package with the latest version.
    /// If several packages have the same version, the one with the preferred package place is returned.
    /// </summary>
    public sealed class OptionPackageFinderManagerWithLatestVersionUpdateStrategy : OptionPackageFinderManager
    {
        /// <summary>
        /// <see cref="OptionPackageFinderManager(IEnumerable{IOptionPackageFinder})"/>
        /// </summary>
        public OptionPackageFinderManagerWithLatestVersionUpdateStrategy(
            [NotNull]
            [ConstructorArgumentServiceNameCollectionInjection(new[] { "IOptionPackageFinderDynamicProfile", "IOptionPackageFinderAnotherProfile", "IOptionPackageFinderRepository" })]
            IEnumerable<IOptionPackageFinder> optionPackageFinders)
            : base(optionPackageFinders)
        {
        }

        /// <summary>
        /// See <see cref="OptionPackageFinderManager.FindPackageProtected(OptionPackageInfo, CancellationToken)"/>
        /// </summary>
        protected override async Task<PackageFindResult> FindPackageProtected(OptionPackageInfo optionPackageInfo, CancellationToken cancellationToken)
        {
            // Every finder is asked even after a hit, because a later finder may hold a newer
            // version; only non-null results are collected.
            var foundPackages = new List<PackageFindResult>();

            foreach (IOptionPackageFinder finder in OptionPackageFinders)
            {
                // Checked before each finder so a cancel stops the search between finders, not
                // only inside one.
                cancellationToken.ThrowIfCancellationRequested();

                var packageFindResult = await finder.FindPackage(optionPackageInfo, cancellationToken).ConfigureAwait(false);

                if (packageFindResult != null)
                {
                    // Add the package to the list and continue with the search.
                    foundPackages.Add(packageFindResult);
                }
            }

            // Newest ExpectedVersion wins; on equal versions the lowest PackagePlace value wins.
            // An empty list gives null, meaning no finder found the package.
            return foundPackages
                .OrderByDescending(x => x.ExpectedVersion)
                .ThenBy(x => x.PackagePlace)
                .FirstOrDefault();
        }
    }
}
