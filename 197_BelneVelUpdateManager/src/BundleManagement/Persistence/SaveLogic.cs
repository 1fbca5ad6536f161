/*
 * Base of every bundle save strategy. Save records the bundle and its settings, runs the
 * subclass's SaveOperation inside an indeterminate progress dialog that has no cancel button, and
 * throws any failure again. On success it sets the settings' original file path to the new bundle
 * file. During the save that path still names the previous file, which the extraction helper
 * reads. Subclasses combine the protected helpers to stage packages, write the job file to their
 * chosen JobFilePath and manage folders. The helpers read Bundle and BundleSettings, so they only
 * work during Save.
 */
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Update.Core;
using BelneVel.UpdateManager.BundleManagement.Model;
using BelneVel.UpdateManager.Utils;
using BelneVel.WorkVisualCommonUI.Progress;
using System;
using System.IO;
using System.Linq;

namespace BelneVel.UpdateManager.BundleManagement.Persistence
{
    internal abstract class SaveLogic : IBundleSaveLogic
    {
        /// <summary>
        /// Supplies the shared resource root and the configured bundle folder.
        /// </summary>
        private readonly IBundleManagerSettings bundleManagerSettings;
        private readonly IProgressDialogFactory progressDialogFactory;

        protected abstract string JobFilePath { get; }

        protected SaveLogic(
            [NotNull] IBundleManagerSettings bundleManagerSettings,
            [NotNull] Model.IBundleConverter bundleConverter,
            [NotNull] IPath path,
            [NotNull] Model.IZipFile zipFile,
            [NotNull] IDirectory directory,
            [NotNull] IFile file,
            [NotNull] IProgressDialogFactory progressDialogFactory)
        {
            this.bundleManagerSettings = bundleManagerSettings ?? throw new ArgumentNullException(nameof(bundleManagerSettings));
            BundleConverter = bundleConverter ?? throw new ArgumentNullException(nameof(bundleConverter));
            Path = path ?? throw new ArgumentNullException(nameof(path));
            ZipFile = zipFile ?? throw new ArgumentNullException(nameof(zipFile));
            Directory = directory ?? throw new ArgumentNullException(nameof(directory));
            FileHandler = file ?? throw new ArgumentNullException(nameof(file));
            this.progressDialogFactory = progressDialogFactory;
        }

        public void Save(Model.IBundle bundle, Model.IBundleSettings bundleSettings)
        {
            Bundle = bundle ?? throw new ArgumentNullException(nameof(bundle));
            BundleSettings = bundleSettings ?? throw new ArgumentNullException(nameof(bundleSettings));
            Execute(SaveOperation);
            // Reached only when Execute did not throw, so a failed save leaves the original path
            // as it was.
            bundleSettings.OriginalFilePath = BundleFilePath;
        }

        protected Model.IBundle Bundle { get; private set; }

        protected Model.IBundleConverter BundleConverter { get; }

        /// <summary>
        /// The bundle file and the staging folder both use NameWithExtension. With bundle folder B,
        /// resource root R and name n, the bundle is written to B\n and staged in R\n.
        /// </summary>
        protected string BundleFilePath => Path.Combine(BundleDirectoryPath, BundleSettings.NameWithExtension);

        protected Model.IBundleSettings BundleSettings { get; private set; }

        protected IDirectory Directory { get; }

        protected IFile FileHandler { get; }

        protected IPath Path { get; }

        protected string ResourcesDirectory => Path.Combine(bundleManagerSettings.ResourcePath, BundleSettings.NameWithExtension);

        protected Model.IZipFile ZipFile { get; }

        private string BundleDirectoryPath => bundleManagerSettings.Configuration.BundlePath;

        /// <summary>
        /// Writes the input only when no file exists at the target, so the first copy of a name
        /// wins and later duplicates are ignored. The target folder must already exist.
        /// </summary>
        protected static void CopyPackage(Stream input, string outputFilePath)
        {
            if (!File.Exists(outputFilePath))
            {
                using (var outputStream = new FileStream(outputFilePath, FileMode.Create))
                {
                    input.CopyTo(outputStream);
                }
            }
        }

        /// <summary>
        /// Deletes and then recreates the staging folder so that every save starts from an empty
        /// folder.
        /// </summary>
        protected void CleanResourceDirectory()
        {
            if (Directory.Exists(ResourcesDirectory))
            {
                Directory.Delete(ResourcesDirectory, true);
            }

            Directory.CreateDirectory(ResourcesDirectory);
        }

        /// <summary>
        /// Removes the shared resource root only when no files or folders remain in it, so other
        /// bundles' staging folders stay untouched.
        /// </summary>
        protected void DeleteResourcePath()
        {
            if (IsDirectoryEmpty(bundleManagerSettings.ResourcePath))
            {
                Directory.Delete(bundleManagerSettings.ResourcePath);
            }
        }

        /// <summary>
        /// The target path comes from the subclass, either the bundle file itself or a file inside
        /// staging.
        /// </summary>
        protected void SaveJobFile()
        {
            UpdateInstructionSet.SaveAsJson(BundleConverter.ConvertToInstructionSet(Bundle, BundleSettings), JobFilePath);
        }

        protected virtual void SaveOperation()
        {
            CreateBundleDirectory();
        }

        protected void SavePackagesFromScatterPackage()
        {
            // Turned into a list once, so the repeated Contains checks below do not call the
            // converter again.
            var packageReferences = BundleConverter.GetPackageReferences(Bundle).ToList();

            using (var archive = ZipFile.Open(BundleSettings.OriginalFilePath, System.IO.Compression.ZipArchiveMode.Read))
            {
                // Only entries whose full archive path matches a reference are copied. Each one is
                // written under its last path segment, so an entry "sub/p" lands in staging as
                // "p".
                archive.Entries
                    .Where(entry => packageReferences.Contains(entry.FullName))
                    .ForEach(entry =>
                    {
                        using (var stream = entry.Open())
                        {
                            CopyPackage(stream, Path.Combine(ResourcesDirectory, entry.Name));
                        }
                    });
            }
        }

        private static Func<IProgressReporter, ProgressResult> GetOperation(Action save)
        {
            // The reporter is not used. Every exception from the save is caught and stored in the
            // result instead of leaving the dialog.
            return _ =>
            {
                try
                {
                    save();
                    return new ProgressResult { Result = true };
                }
                catch (Exception ex)
                {
                    return new ProgressResult { Error = ex, Result = false };
                }
            };
        }

        private void CreateBundleDirectory()
        {
            Directory.CreateDirectory(BundleDirectoryPath);
        }

        private void Execute(Action save)
        {
            var progressDialogSettings = new
                ProgressDialogSettings
                {
                    ShowCancelButton = false,
                    ShowProgressBarIndeterminate = true
                };

            var progressBar = progressDialogFactory
                .Create(
                    CommonResources.UpdateManager_ViewModel_SaveBundle,
                    progressDialogSettings);

            var operation = GetOperation(save);
            var result = progressBar.Execute(operation);

            // A failed result carries the caught exception, which is thrown here to the caller of
            // Save.
            if (!((bool)result.Result))
            {
                throw result.Error;
            }
        }

        private bool IsDirectoryEmpty(string path)
        {
            // Files are counted through the injected directory helper and subfolders through
            // DirectoryInfo; the folder counts as empty only when both counts are zero.
            return Directory.GetFiles(path).Length == 0 &&
                   new DirectoryInfo(path).GetDirectories().Length == 0;
        }
    }
}
