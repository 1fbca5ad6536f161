/*
 * Saves a job bundle whose packages come from a package archive saved earlier.
 */
using JetBrains.Annotations;
using BelneVel.UpdateManager.Utils;

namespace BelneVel.UpdateManager.BundleManagement.Persistence
{
    internal class JobFromPackageSaveLogic : JobSaveLogic
    {
        internal JobFromPackageSaveLogic(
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

        /// <summary>
        /// The staging folder is emptied and filled from the archive at the original file path
        /// first. The job steps then create the bundle folder, make sure each package path exists
        /// and write the job file.
        /// </summary>
        protected override void SaveOperation()
        {
            CleanResourceDirectory();
            SavePackagesFromScatterPackage();
            base.SaveOperation();
        }
    }
}
