/*
 * Builds a package bundle as a zip archive. A staging folder is emptied and filled with package
 * files and a job file. The old bundle file is then removed, the folder is zipped into the bundle
 * path, and staging is deleted. Subclasses change only the package-filling step.
 */
using JetBrains.Annotations;
using BelneVel.UpdateManager.Utils;
using System.IO;
using System.Linq;

namespace BelneVel.UpdateManager.BundleManagement.Persistence
{
    internal class PackageSaveLogic : SaveLogic
    {
        internal PackageSaveLogic(
            [NotNull] IBundleManagerSettings settings,
            [NotNull] BundleManagement.Model.IBundleConverter bundleConverter,
            [NotNull] IPath path,
            [NotNull] Model.IZipFile zipFile,
            [NotNull] IDirectory directory,
            [NotNull] IFile file,
            [NotNull] IProgressDialogFactory progressDialogFactory)
            : base(settings, bundleConverter, path, zipFile, directory, file, progressDialogFactory)
        {
        }

        /// <summary>
        /// The job file sits inside staging, named after the bundle plus the job extension, so it
        /// ends up inside the archive.
        /// </summary>
        protected override string JobFilePath => Path.Combine(ResourcesDirectory, $"{BundleSettings.Name}{BundleFileExtension.ScatterJobExtension}");

        protected override void SaveOperation()
        {
            CleanResourceDirectory();
            SavePackages();
            SaveJobFile();
            // The old bundle is deleted only after staging is complete, because subclasses may
            // still read it as the original archive during SavePackages.
            DeleteBundle();
            CompressResourceDirectory();
            DeleteResourceDirectory();
        }

        protected virtual void SavePackages()
        {
            SavePackagesFromPackageProvider();
        }

        private void CompressResourceDirectory()
        {
            // With includeBaseDirectory false, the staged files sit at the archive root, so entry
            // names are plain file names.
            ZipFile.CreateFromDirectory(ResourcesDirectory, BundleFilePath,
                System.IO.Compression.CompressionLevel.Fastest, false);
        }

        private void DeleteBundle()
        {
            if (FileHandler.Exists(BundleFilePath))
            {
                FileHandler.Delete(BundleFilePath);
            }
        }

        private void DeleteResourceDirectory()
        {
            Directory.Delete(ResourcesDirectory, true);
            // Also removes the shared resource root, but only when nothing else is left in it.
            DeleteResourcePath();
        }

        private void SavePackagesFromPackageProvider()
        {
            // Instructions that have a package but no checksum get their package path created
            // first; the returned path is ignored.
            foreach (var package in Bundle.Instructions
                .Where(instruction => instruction.Package != null && string.IsNullOrEmpty(instruction.Checksum))
                .Select(x => x.Package))
            {
                package.GetOrCreatePackagePath();
            }

            // Each package is written to staging under its reference name, and names already
            // present are skipped.
            foreach (var (packageReference, package) in BundleConverter.GetPackagesFrom(Bundle))
            {
                using (var stream = package.OpenRead())
                {
                    CopyPackage(stream, Path.Combine(ResourcesDirectory, packageReference));
                }
            }
        }
    }
}
