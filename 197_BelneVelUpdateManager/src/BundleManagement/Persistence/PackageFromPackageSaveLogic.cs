/*
 * Saves a package archive again from an earlier package archive. Provider packages and the listed
 * entries of the original archive are both staged before the archive is rebuilt.
 */
using JetBrains.Annotations;
using BelneVel.UpdateManager.Utils;

namespace BelneVel.UpdateManager.BundleManagement.Persistence
{
    internal class PackageFromPackageSaveLogic : PackageSaveLogic
    {
        internal PackageFromPackageSaveLogic(
            [NotNull] IBundleManagerSettings settings,
            [NotNull] Model.IBundleConverter bundleConverter,
            [NotNull] IPath path,
            [NotNull] Model.IZipFile zipFile,
            [NotNull] IDirectory directory,
            [NotNull] IFile file,
            [NotNull] IProgressDialogFactory progressDialogFactory)
            : base(settings, bundleConverter, path, zipFile, directory, file, progressDialogFactory)
        {
        }

        protected override void SavePackages()
        {
            base.SavePackages();
            // Must run inside SavePackages, before PackageSaveLogic deletes the bundle file,
            // because the archive being read can sit at that same path.
            SavePackagesFromScatterPackage();
        }
    }
}
