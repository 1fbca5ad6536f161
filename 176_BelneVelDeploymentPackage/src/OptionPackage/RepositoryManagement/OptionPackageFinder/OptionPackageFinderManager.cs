/*
 * Forms the base of package lookup across several finders. The constructor orders the finders by
 * Ordinal once. The public FindPackage rejects a null request and then hands it to the derived
 * class's FindPackageProtected, which decides how the ordered finders are queried and which result
 * wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement.OptionPackageFinder
{
    /// <summary>
    /// Base of the managers that ask several <see cref="IOptionPackageFinder"/>s for a package;
    /// the derived class decides which of the found packages wins.
    /// </summary>
    public abstract class OptionPackageFinderManager : IOptionPackageFinderManager
    {
        protected OptionPackageFinderManager([NotNull] IEnumerable<IOptionPackageFinder> optionPackageFinders)
        {
            if (optionPackageFinders == null)
                throw new ArgumentNullException(nameof(optionPackageFinders));

            // OrderBy is stable, so finders with equal Ordinal keep their input order. The list is
            // a snapshot taken at construction.
            OptionPackageFinders = optionPackageFinders.OrderBy(finder => finder.Ordinal).ToList();
        }

        protected IReadOnlyList<IOptionPackageFinder> OptionPackageFinders { get; }

        public Task<PackageFindResult> FindPackage(OptionPackageInfo optionPackageInfo, CancellationToken cancellationToken)
        {
            // The null check throws synchronously from the call rather than inside the returned
            // task, and it lets derived implementations assume a non-null request.
            if (optionPackageInfo == null)
                throw new ArgumentNullException(nameof(optionPackageInfo));

            return FindPackageProtected(optionPackageInfo, cancellationToken);
        }

        protected abstract Task<PackageFindResult> FindPackageProtected(OptionPackageInfo optionPackageInfo, CancellationToken cancellationToken);
    }
}
