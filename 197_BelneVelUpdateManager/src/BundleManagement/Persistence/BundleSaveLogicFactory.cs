/*
 * Chooses which save strategy handles a bundle. The choice depends on the target extension,
 * whether the bundle already has a file, and the extension that file originally had. Each call
 * builds a new strategy that holds the same injected settings, converter and file-system helpers.
 * A fresh instance matters because a strategy keeps the bundle and settings of the save it is
 * running in its own properties.
 */
using JetBrains.Annotations;
using BelneVel.UpdateManager.Utils;
using System;

namespace BelneVel.UpdateManager.BundleManagement.Persistence
{
    [UsedImplicitly]
    internal class BundleSaveLogicFactory : IBundleSaveLogicFactory
    {
        private readonly BundleManagement.Model.IBundleConverter bundleConverter;
        private readonly IBundleManagerSettings bundleManagerSettings;
        private readonly IDirectory directory;
        private readonly IFile file;
        private readonly IPath path;
        private readonly IProgressDialogFactory progressDialogFactory;
        private readonly Model.IZipFile zipFile;

        public BundleSaveLogicFactory(
            [NotNull] IBundleManagerSettings bundleManagerSettings,
            [NotNull] BundleManagement.Model.IBundleConverter bundleConverter,
            [NotNull] IPath path,
            [NotNull] Model.IZipFile zipFile,
            [NotNull] IDirectory directory,
            [NotNull] IFile file,
            [NotNull] IProgressDialogFactory progressDialogFactory)
        {
            this.bundleManagerSettings = bundleManagerSettings ?? throw new ArgumentNullException(nameof(bundleManagerSettings));
            this.bundleConverter = bundleConverter ?? throw new ArgumentNullException(nameof(bundleConverter));
            this.path = path ?? throw new ArgumentNullException(nameof(path));
            this.zipFile = zipFile ?? throw new ArgumentNullException(nameof(zipFile));
            this.directory = directory ?? throw new ArgumentNullException(nameof(directory));
            this.file = file ?? throw new ArgumentNullException(nameof(file));
            this.progressDialogFactory = progressDialogFactory ?? throw new ArgumentNullException(nameof(progressDialogFactory));
        }

        /// <summary>
        /// A Job target with an existing Package file gives JobFromPackageSaveLogic, and any other
        /// Job target gives JobSaveLogic. A non-Job target with no file gives PackageSaveLogic, one
        /// whose file was originally a Job gives PackageFromJobSaveLogic, and any other original
        /// extension gives PackageFromPackageSaveLogic.
        /// </summary>
        public IBundleSaveLogic CreateBundleSaveLogic(BundleManagement.Model.IBundleSettings bundleSettings)
        {
            if (bundleSettings.Extension == Model.BundleExtension.Job)
            {
                if (bundleSettings.HasFile && bundleSettings.OriginalFileExtension == Model.BundleExtension.Package)
                {
                    return new JobFromPackageSaveLogic(bundleManagerSettings, bundleConverter, path, zipFile, directory, file, progressDialogFactory);
                }

                return new JobSaveLogic(bundleManagerSettings, bundleConverter, path, zipFile, directory, file, progressDialogFactory);
            }

            // From here on the target is not a Job. Without a file there is no earlier archive or
            // job to read packages from, so only the provider packages are used.
            if (!bundleSettings.HasFile)
            {
                return new PackageSaveLogic(bundleManagerSettings, bundleConverter, path, zipFile, directory, file, progressDialogFactory);
            }

            if (bundleSettings.OriginalFileExtension == Model.BundleExtension.Job)
            {
                return new PackageFromJobSaveLogic(bundleManagerSettings, bundleConverter, path, zipFile, directory, file, progressDialogFactory);
            }

            // Reached for an existing file whose original extension is anything other than Job,
            // Package included.
            return new PackageFromPackageSaveLogic(bundleManagerSettings, bundleConverter, path, zipFile, directory, file, progressDialogFactory);
        }
    }
}
