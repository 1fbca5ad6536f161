/*
 * Supplies packages found on the configured network share for the package list. A missing share
 * gives an empty result. An access probe is run before the base provider reads the folder. Any
 * exception during the probe or the read is logged and also turns into an empty list, so callers
 * never see a failure from here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using BelneVel.Update.PackageUtils;
using BelneVel.UpdateManager.BundleManagement;
using BelneVel.UpdateManager.BundleManagement.Model;
using BelneVel.UpdateManager.Utils;

namespace BelneVel.UpdateManager.Contracts
{
    public class NetworkSharePackageProvider : PackageProvider
    {
        private readonly IDirectory directoryProxy;

        public NetworkSharePackageProvider([NotNull] IBundleManagerSettings settings, [NotNull] IPackageFactory packageFactory, [NotNull] IPackageDirectory packageDirectory,
                                           [NotNull] IPath path, [NotNull] IDirectory directoryProxy) : base(settings, packageFactory, packageDirectory, path)
        {
            this.directoryProxy = directoryProxy ?? throw new ArgumentNullException(nameof(directoryProxy));
            // The display name is taken once from the resources at construction.
            DisplayName = BundleManagerResources.BundleManager_View_NetworkFiles;
        }

        public override string DisplayName { get; }

        public override IEnumerable<IPackage> GetPackages(CancellationToken cancellationToken)
        {
            string path = Settings.Configuration.ServerPath;
            IEnumerable<IPackage> packages = Enumerable.Empty<IPackage>();

            if (!directoryProxy.Exists(path))
            {
                // Returns before the probe, so a missing share is not logged as an error.
                return packages;
            }

            try
            {
                // The result is discarded. The call only makes denied access show up as an
                // exception here, before packages are read.
                var _ = directoryProxy.GetAccessControl(path);
                packages = ProvidePackages(path, cancellationToken);
            }
            catch (UnauthorizedAccessException e)
            {
                DebugLogger.WriteError(typeof(NetworkSharePackageProvider).ToString(), $"An error happened while accessing shared folder: {path}. The exception is {e.GetType()}: {e.Message}", 102);
                packages = Enumerable.Empty<IPackage>();
            }
            catch (InvalidOperationException e)
            {
                DebugLogger.WriteError(typeof(NetworkSharePackageProvider).ToString(), $"An error happened while accessing shared folder: {path}. The exception is {e.GetType()}: {e.Message}", 102);
                packages = Enumerable.Empty<IPackage>();
            }
            catch (Exception e)
            {
                // Catches everything else too, so the method never throws for share problems. The
                // three handlers log the same message with the type and text of the exception.
                DebugLogger.WriteError(typeof(NetworkSharePackageProvider).ToString(), $"An error happened while accessing shared folder: {path}. The exception is {e.GetType()}: {e.Message}", 102);
                packages = Enumerable.Empty<IPackage>();
            }

            return packages;
        }
    }
}
