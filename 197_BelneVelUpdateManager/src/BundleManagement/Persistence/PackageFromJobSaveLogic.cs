/*
 * Saves a package archive whose original file was a job. Besides the provider packages, it copies
 * in the package files found at the job's download locations.
 */
using JetBrains.Annotations;
using System.IO;
using BelneVel.UpdateManager.Utils;

namespace BelneVel.UpdateManager.BundleManagement.Persistence
{
    internal class PackageFromJobSaveLogic : PackageSaveLogic
    {
        internal PackageFromJobSaveLogic(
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
            // Runs after the provider step, so CopyPackage keeps a file already written under the
            // same reference and skips the second copy.
            SavePackagesFromScatterJob();
        }

        private void SavePackagesFromScatterJob()
        {
            foreach (var (packageReference, packagePath) in BundleConverter.GetDownloadUrlsFrom(Bundle))
            {
                try
                {
                    using (var package = FileHandler.OpenRead(packagePath))
                    {
                        CopyPackage(package, Path.Combine(ResourcesDirectory, packageReference));
                    }
                }
                catch (FileNotFoundException)
                {
                    // Thrown again with the package path as the message, so the error names which
                    // listed file was missing.
                    throw new FileNotFoundException(packagePath);
                }
            }
        }
    }
}
