/*
 * Lists the packages stored in the active profile's folder. Only entries in the supported format
 * are kept, and the inherited cache supplies one created package per name and version across
 * calls. The method is an iterator, so the folder check and the logging run only when a caller
 * starts enumerating, not when GetPackages is called.
 */
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.Logging;
using BelneVel.Update.PackageUtils;
using BelneVel.UpdateManager.Contracts;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace BelneVel.UpdateManager.BundleManagement.Model
{
    [UsedImplicitly]
    internal class ActiveProfilePackageProvider : PackageProvider
    {
        private const string SupportedPackageFormat = "kop";

        public ActiveProfilePackageProvider([NotNull] IPackageFactory packageFactory, [NotNull] IPackageDirectory packageDirectory)
            : base(packageFactory, packageDirectory)
        {
            DisplayName = BundleManagerResources.BundleManager_View_ActiveProfile;
        }

        public override string DisplayName { get; }

        public override IEnumerable<IPackage> GetPackages(CancellationToken cancellationToken)
        {
            var mainPath = GetActiveProfileOptionPackagePath();

            // A missing folder is logged and gives an empty sequence instead of throwing.
            if (!Directory.Exists(mainPath))
            {
                DebugLogger.WriteInfo(typeof(ActiveProfilePackageProvider).ToString(), "The user defined bundle path doesn't exist", 102);

                yield break;
            }

            foreach (var lazyPackage in PackageDirectory.GetPackages(mainPath))
            {
                // Cancellation ends the sequence quietly, and packages already yielded stay with
                // the caller.
                if (cancellationToken.IsCancellationRequested)
                {
                    yield break;
                }

                if (lazyPackage.PackageFormat != SupportedPackageFormat)
                {
                    continue;
                }

                // The key joins name and version with a backslash, so name "Core" and version
                // "2.1" give "Core\2.1". Two versions of one package are cached and created
                // separately.
                var key = lazyPackage.PackageName + "\\" + lazyPackage.PackageVersion;

                if (!PackageCache.ContainsKey(key))
                {
                    PackageCache.Add(key, (PackageFactory.CreatePackage(lazyPackage, mainPath + "\\" + lazyPackage.PackageName), false));
                }

                yield return PackageCache[key].Item1;
            }
        }

        private static string GetActiveProfileOptionPackagePath()
        {
            return TheApplication.ActiveProfile.Path;
        }
    }
}
