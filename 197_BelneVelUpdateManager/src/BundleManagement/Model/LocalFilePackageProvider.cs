/*
 * Package source that lists the packages found in the configured local package folder, under a
 * localized display name. Each call hands the configured path to the base class's cached scan, and
 * a missing folder yields an empty list without touching the cache.
 */
using System.Linq;
using JetBrains.Annotations;
using BelneVel.UpdateManager.Contracts;
using BelneVel.Update.PackageUtils;
using BelneVel.UpdateManager.Utils;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace BelneVel.UpdateManager.BundleManagement.Model
{
    [UsedImplicitly]
    internal class LocalFilePackageProvider : PackageProvider
    {
        public LocalFilePackageProvider([NotNull] IBundleManagerSettings settings,
            [NotNull] IPackageFactory packageFactory, IPackageDirectory packageDirectory, [NotNull] IPath path) : base(
            settings, packageFactory, packageDirectory, path)
        {
            DisplayName = BundleManagerResources.BundleManager_View_LocalFiles;
        }

        public override string DisplayName { get; }

        public override IEnumerable<IPackage> GetPackages(CancellationToken cancellationToken)
        {
            // This check runs on every call, so a folder removed later returns nothing and the
            // scan is never reached.
            if (!Directory.Exists(Settings.Configuration.PackagePath))
            {
                return Enumerable.Empty<IPackage>();
            }

            return ProvidePackages(Settings.Configuration.PackagePath, cancellationToken);
        }
    }
}
