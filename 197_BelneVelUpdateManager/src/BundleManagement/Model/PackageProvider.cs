/*
 * Base for package sources that scan a folder for lazy packages and cache one package per name and
 * version between scans. ProvidePackages tracks the last scanned path and clears the cache when
 * the path changes. ReadPackages then adds new entries, upgrades entries that still needed
 * creation once a ready file appears, and drops entries no longer found. Loading failures reported
 * by the directory are written to the debug log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using BelneVel.UpdateManager.Contracts;
using BelneVel.Update.PackageUtils;
using BelneVel.UpdateManager.Utils;
using IPackageProvider = BelneVel.UpdateManager.Contracts.IPackageProvider;

namespace BelneVel.UpdateManager.BundleManagement.Model
{
    public abstract class PackageProvider : IPackageProvider
    {
        /// <summary>
        /// The key is name and version joined by a backslash, e.g. "Tools\1.2". The flag records
        /// whether the cached package came from an entry that still needed creation.
        /// </summary>
        protected readonly Dictionary<string, (IPackage Package, bool CreationRequired)> PackageCache;
        [NotNull] protected readonly IPackageDirectory PackageDirectory;
        [NotNull] protected readonly IPackageFactory PackageFactory;
        [NotNull] private readonly IPath Path;
        [NotNull] protected readonly IBundleManagerSettings Settings;

        /// <summary>
        /// Path of the last scan; it is null before the first scan.
        /// </summary>
        private string cachedPath;

        protected PackageProvider([NotNull] IBundleManagerSettings settings, [NotNull] IPackageFactory packageFactory,
            [NotNull] IPackageDirectory packageDirectory, [NotNull] IPath path)
        {
            PackageDirectory = packageDirectory ?? throw new ArgumentNullException(nameof(packageDirectory));
            PackageFactory = packageFactory ?? throw new ArgumentNullException(nameof(packageFactory));
            Settings = settings ?? throw new ArgumentNullException(nameof(settings));
            Path = path ?? throw new ArgumentNullException(nameof(path));

            PackageCache = new Dictionary<string, (IPackage, bool)>();
            // The handler is static, so this subscription keeps no reference to the provider.
            PackageDirectory.PackageLoadingFailed += PackageDirectoryOnPackageLoadingFailed;
        }

        protected PackageProvider(IPackageFactory packageFactory, IPackageDirectory packageDirectory)
        {
            PackageDirectory = packageDirectory ?? throw new ArgumentNullException(nameof(packageDirectory));
            PackageFactory = packageFactory ?? throw new ArgumentNullException(nameof(packageFactory));

            PackageCache = new Dictionary<string, (IPackage, bool)>();
            packageDirectory.PackageLoadingFailed += PackageDirectoryOnPackageLoadingFailed;
        }

        public abstract string DisplayName { get; }

        public abstract IEnumerable<IPackage> GetPackages(CancellationToken cancellationToken);

        protected IEnumerable<IPackage> ProvidePackages(string path, CancellationToken cancellationToken)
        {
            // The same path keeps the cache, so built packages are reused. A different path
            // empties the cache so that entries from another folder are not returned.
            if (cachedPath == path)
            {
                return ReadPackages(cancellationToken);
            }

            cachedPath = path;
            PackageCache.Clear();

            return ReadPackages(cancellationToken);
        }

        [SonarSuppression("S1309", "S1172")]
        private static void PackageDirectoryOnPackageLoadingFailed(object sender,
            PackageLoadingErrorEventArgs packageLoadingErrorEventArgs)
        {
            DebugLogger.WriteError(typeof(LocalFilePackageProvider).ToString(),
                "An error happened while getting package " + packageLoadingErrorEventArgs.Path +
                ". The exception is " + packageLoadingErrorEventArgs.Exception.Message,
                102);
        }

        private IEnumerable<IPackage> ReadPackages(CancellationToken cancellationToken)
        {
            var processedKeys = new HashSet<string>();

            // Repeats with equal name, version and creation flag are skipped. A ready file and a
            // to-be-created entry with the same key both pass.
            foreach (var lazyPackage in PackageDirectory.GetPackages(cachedPath)
                .DistinctBy(x => (x.PackageName + "\\" + x.PackageVersion, x.CreationRequired)))
            {
                // On cancellation the cache keeps any entries added so far and is not pruned.
                if (cancellationToken.IsCancellationRequested)
                {
                    return Enumerable.Empty<IPackage>();
                }

                var key = lazyPackage.PackageName + "\\" + lazyPackage.PackageVersion;

                processedKeys.Add(key);

                if (!PackageCache.ContainsKey(key))
                {
                    PackageCache.Add(key,
                        (PackageFactory.CreatePackage(lazyPackage, Path.Combine(cachedPath, lazyPackage.PackageFileName)),
                            lazyPackage.CreationRequired));
                }

                // An entry built from an item that still needed creation is rebuilt once a ready
                // file with the same key appears, so its info is read from that file. A ready
                // entry is never replaced by a to-be-created one.
                if (PackageCache[key].CreationRequired && !lazyPackage.CreationRequired)
                {
                    PackageCache[key] = (
                        PackageFactory.CreatePackage(lazyPackage,
                            Path.Combine(cachedPath, lazyPackage.PackageFileName)),
                        lazyPackage.CreationRequired);
                }
            }

            if (cancellationToken.IsCancellationRequested)
            {
                return Enumerable.Empty<IPackage>();
            }

            // Keys not seen in this scan are dropped. ToList snapshots them because removing
            // entries while enumerating Keys would throw.
            var removableCacheKeys = PackageCache.Keys.Except(processedKeys).ToList();

            foreach (var key in removableCacheKeys)
            {
                PackageCache.Remove(key);
            }

            // Returns a deferred projection over the live cache values, not a copy.
            return PackageCache.Values.Select(x => x.Package);
        }
    }
}
