/*
 * Saves a bundle as a standalone job file. It creates the bundle folder, makes sure every package
 * the converter finds has a local path, and then writes the instruction set as JSON.
 */
using JetBrains.Annotations;
using BelneVel.UpdateManager.BundleManagement.Model;
using BelneVel.UpdateManager.Utils;

namespace BelneVel.UpdateManager.BundleManagement.Persistence
{
    internal class JobSaveLogic : SaveLogic
    {
        internal JobSaveLogic(
            [NotNull] IBundleManagerSettings settings,
            [NotNull] IBundleConverter bundleConverter,
            [NotNull] IPath path,
            [NotNull] IZipFile zipFile,
            [NotNull] IDirectory directory,
            [NotNull] IFile file,
            [NotNull] IProgressDialogFactory progressDialogFactory)
            : base(settings, bundleConverter, path, zipFile, directory, file, progressDialogFactory)
        {
        }

        /// <summary>
        /// The job file is the bundle file itself, unlike package saves, which put it inside the
        /// staging folder.
        /// </summary>
        protected override string JobFilePath => BundleFilePath;

        protected override void SaveOperation()
        {
            base.SaveOperation();
            // Called only for its side effect; the returned path is not used.
            TryToCreatePackages();
            SaveJobFile();
        }

        private void TryToCreatePackages()
        {
            foreach (var (_, package) in BundleConverter.GetPackagesFrom(Bundle))
            {
                package.GetOrCreatePackagePath();
            }
        }
    }
}
