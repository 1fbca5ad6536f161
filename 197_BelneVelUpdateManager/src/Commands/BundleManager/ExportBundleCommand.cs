using System;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.View;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.UpdateManager.BundleManagement;
using BelneVel.UpdateManager.BundleManagement.Model;
using BelneVel.UpdateManager.BundleManagement.ViewModel;

namespace BelneVel.UpdateManager.Commands.BundleManager
{
    /// <summary>
    /// Command to export a job to an external file.
    /// </summary>
    public class ExportBundleCommand : ParameterlessCommandBase
    {
        private readonly IBundleManagerViewModel bundleManagerViewModel;
        private readonly IBundlePersistence bundlePersistence;
        private readonly IFileSystemAccess fileSystemAccess;
        private readonly IFileSystemRightsChecker fileSystemRightsChecker;
        private readonly ISaveFileDialog saveFileDialog;


        /// <summary>
        /// Initializes a new instance of the <see cref="ExportBundleCommand" /> class.
        /// </summary>
        /// <param name="saveFileDialog">The save file dialog.</param>
        /// <param name="bundlePersistence">The bundle persistence.</param>
        /// <param name="fileSystemAccess">The file system access.</param>
        /// <param name="bundleManagerViewModel">The bundle manager view model.</param>
        /// <param name="fileSystemRightsChecker">The file system rights checker.</param>
        public ExportBundleCommand(
            [NotNull] ISaveFileDialog saveFileDialog,
            [NotNull] IBundlePersistence bundlePersistence,
            [NotNull] IFileSystemAccess fileSystemAccess,
            [NotNull] IBundleManagerViewModel bundleManagerViewModel,
            [NotNull] IFileSystemRightsChecker fileSystemRightsChecker)
        {
            this.saveFileDialog = saveFileDialog ?? throw new ArgumentNullException(nameof(saveFileDialog));
            this.fileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException(nameof(fileSystemAccess));
            this.bundlePersistence = bundlePersistence ?? throw new ArgumentNullException(nameof(bundlePersistence));
            this.bundleManagerViewModel = bundleManagerViewModel ??
                                          throw new ArgumentNullException(nameof(bundleManagerViewModel));
            this.fileSystemRightsChecker = fileSystemRightsChecker ??
                                           throw new ArgumentNullException(nameof(fileSystemRightsChecker));
        }

        /// <inheritDoc />
        public override void Execute()
        {
            //Check unsaved bundles
            if (!bundleManagerViewModel.ConfirmBundleSave()) return;
            // Runs only after the user confirmed or nothing needed saving, so the exported file
            // holds the latest state.
            bundleManagerViewModel.Save();

            //Select directory
            var bundles = bundlePersistence.GetBundles().ToList();
            // Reset clears values left over from an earlier use, since the dialog instance is
            // shared through the factory.
            saveFileDialog.Reset();
            saveFileDialog.Filter = "ScatterFiles (*.scatterJob, *.scatterPackage)|*.scatterJob;*.scatterPackage|All files (*.*)|*.*";

            string defaultName = bundleManagerViewModel.Settings.NameWithExtension;
                
            saveFileDialog.FileName = defaultName;
            saveFileDialog.Title = BundleManagerResources.BundleManager_SaveAsTitle;
            bool? result = saveFileDialog.ShowDialog();
            // Cancel, or a null result, ends the export without a message.
            if (!result.GetValueOrDefault(false))
            {
                return;
            }
            string bundleName = saveFileDialog.FileName;
            
            //Get file extension of source file
            string sourceBundle = bundles.Find(x => string.Equals(Path.GetFileName(x),
                    bundleManagerViewModel.Settings.NameWithExtension, StringComparison.OrdinalIgnoreCase));
            // The source bundle is found by matching its file name to the settings name with its
            // extension, the file Save wrote; if none matches, the
            // export stops silently.
            if (sourceBundle.IsNullOrWhiteSpace()) return;
            var extSource = Path.GetExtension(sourceBundle);

            //Check file extension
            if (!saveFileDialog.FileName.EndsWith(extSource))
            {
                // The target must end with the source's extension, so a job cannot be saved as a
                // package or the other way round.
                MessageLogger.WriteError("General", BundleManagerResources.FileExtensionMismatchByExportMessage, null, bundleName);
                return;
            }

            //Check destination directory
            string path = Path.GetDirectoryName(bundleName);
            // Write rights are checked before copying so an access problem is reported as an error
            // message.
            if (!fileSystemRightsChecker.CanUserWriteToLocation(path))
            {
                MessageLogger.WriteError("General", BundleManagerResources.BundleManager_BundleExportError_AccessDenied, null,
                    bundleName);
                return;
            }

            //Copy files
            string filePath1 = bundles.FirstOrDefault(x => string.Equals(Path.GetFileName(x),
               bundleManagerViewModel.Settings.NameWithExtension, StringComparison.OrdinalIgnoreCase));
            
            // Uses the same file name match as the lookup above, so this copies the file whose
            // extension was checked.
            fileSystemAccess.Copy(filePath1, bundleName);
            MessageLogger.WriteInfo("General",
                BundleManagerResources.BundleManager_BundleExportedSuccessfully, null, bundleName);
        }
    }
}
