/*
 * Builds ExportBundleCommand instances for a given bundle manager view model. The save dialog,
 * bundle persistence, file system access and rights checker are taken once in the constructor and
 * passed into every command it creates. The view model differs per command and is supplied to
 * Create instead. Every dependency is checked for null before use, so a command is never built
 * with a missing service.
 */
using System;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.View;
using BelneVel.CoreUtil.IO;
using BelneVel.UpdateManager.BundleManagement.Model;
using BelneVel.UpdateManager.BundleManagement.ViewModel;

namespace BelneVel.UpdateManager.Commands.BundleManager
{
    /// <summary>
    /// Factory class to create commands to export a bundle.
    /// </summary>
    public class ExportBundleCommandFactory : IExportBundleCommandFactory
    {
        private readonly IBundlePersistence bundlePersistence;
        private readonly IFileSystemAccess fileSystemAccess;
        private readonly IFileSystemRightsChecker fileSystemRightsChecker;
        private readonly ISaveFileDialog saveFileDialog;


        /// <summary>
        /// Initializes a new instance of the <see cref="ExportBundleCommandFactory" /> class.
        /// </summary>
        /// <param name="saveFileDialog">The save file dialog.</param>
        /// <param name="bundlePersistence">The bundle persistence.</param>
        /// <param name="fileSystemAccess">The file system access.</param>
        /// <param name="fileSystemRightsChecker">The file system rights checker.</param>
        public ExportBundleCommandFactory([NotNull] ISaveFileDialog saveFileDialog,
            [NotNull] IBundlePersistence bundlePersistence,
            [NotNull] IFileSystemAccess fileSystemAccess, [NotNull]
            IFileSystemRightsChecker fileSystemRightsChecker)
        {
            this.saveFileDialog = saveFileDialog ?? throw new ArgumentNullException(nameof(saveFileDialog));
            this.fileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException(nameof(fileSystemAccess));
            this.bundlePersistence = bundlePersistence ?? throw new ArgumentNullException(nameof(bundlePersistence));
            this.fileSystemRightsChecker = fileSystemRightsChecker ??
                                           throw new ArgumentNullException(nameof(fileSystemRightsChecker));
        }

        /// <inheritDoc />
        public ICommand Create([NotNull] IBundleManagerViewModel bundleManagerViewModel)
        {
            // A null view model fails here, before any command is constructed.
            if (bundleManagerViewModel == null)
            {
                throw new ArgumentNullException(nameof(bundleManagerViewModel));
            }
            // Each call returns a new command bound to the given view model. All commands from
            // this factory share the same dialog and service instances, so the dialog is reset
            // inside the command before each use.
            return new ExportBundleCommand(saveFileDialog, bundlePersistence, fileSystemAccess, bundleManagerViewModel, fileSystemRightsChecker);
        }
    }
}
