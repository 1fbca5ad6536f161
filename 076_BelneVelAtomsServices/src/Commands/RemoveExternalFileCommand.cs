using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Archive;
using BelneVel.Atoms.Device;
using BelneVel.Atoms;

namespace BelneVel.AtomsServices.Commands
{
    public class RemoveExternalFileCommand : CommandBase, IRemoveExternalFileCommand
    {
        public RemoveExternalFileCommand(IObjectStore objectStore)
            :base(objectStore)
        {
            // empty
        }

        public override string CommandName
        {
            get { return "BelneVel.RemoveExternalFileCommand"; }
        }

        public IExternalFile ExternalFile { get; set; }

        /// <summary>
        /// A file listed by any option of its parent controller, compared by archive path ignoring
        /// case, cannot be removed; the result names that option.
        /// </summary>
        public static CanRemoveExternalFileOrFolderResult CanRemoveExternalFile(IExternalFile externalFile)
        {
            IDeviceController device = externalFile.Parent as IDeviceController;
            if (device != null)
            {
                IOptionDescription optionDescription = device.Options.FirstOrDefault(option => option.ExternalFiles.Any(file => file.ArchiveFolderPath.Equals(externalFile.ArchiveFolderPath, StringComparison.InvariantCultureIgnoreCase)));
                return !(optionDescription == null)
                    ? new CanRemoveExternalFileOrFolderResult(false, true, optionDescription.DisplayName)
                    : new CanRemoveExternalFileOrFolderResult(true, false, null);
            }
            // Files whose parent is not a device controller are always removable.
            return new CanRemoveExternalFileOrFolderResult(true, false, null);
        }

        /// <summary>
        /// Checks whether the provided archive folder can be deleted (in other words; whether it is used by any of the device controller's options).
        /// </summary>
        /// <param name="folder">The archive folder to check for.</param>
        /// <param name="parentController">The device controller that owns the archive folder.</param>
        /// <returns>A result describing whether the archive folder can be deleted and, if not, which option uses it.</returns>
        public static CanRemoveExternalFileOrFolderResult CanRemoveArchiveFolder(IArchiveFolder folder, IDeviceController parentController)
        {
            if (parentController == null || !folder.Exists)
            {
                return new CanRemoveExternalFileOrFolderResult(true, false, null);
            }

            // only folders inside the device controller's external files repository (root) are checked
            IArchive solutionArchive = (IArchive)parentController.Root().CustomFileArchive;
            IArchiveFolder archiveFolder = solutionArchive.GetFolder(ExternalFilesUtilities.GetRootPath(parentController));
            // The prefix test is on plain strings, so a sibling folder whose name begins with the
            // root's name also passes.
            if (!folder.FullName.StartsWith(archiveFolder.FullName))
            {
                return new CanRemoveExternalFileOrFolderResult(true, false, null);
            }

            // the folder must not be used by any of the device controller's options
            string toolFolder = folder.FullName.Substring(archiveFolder.FullName.Length).Trim(System.IO.Path.DirectorySeparatorChar);
            foreach (IOptionDescription option in parentController.Options)
            {
                string optionPath = ExternalFilesUtilities.GetRootPath(option);
                IArchiveFolder optionFolder = solutionArchive.GetFolder(optionPath).GetFolder(toolFolder);
                if (optionFolder.Exists)
                {
                    return new CanRemoveExternalFileOrFolderResult(false, true, option.DisplayName);
                }
            }

            return new CanRemoveExternalFileOrFolderResult(true, false, null);
        }

        public void Execute(IExternalFile fileToDelete)
        {
            this.ExternalFile = fileToDelete;
            this.Execute();
        }

        protected override void DoExecute()
        {
            if (this.ExternalFile == null)
            {
                throw new InvalidOperationException("No ExternalFile was provided to delete.");
            }
            this.RemoveExternalFile(this.ExternalFile);
        }

        /// <summary>
        /// Without an archive-backed object store nothing is deleted, not even the domain object.
        /// </summary>
        private void RemoveExternalFile(IExternalFile externalFile)
        {
            IArchiveFolder folder = this.ObjectStore as IArchiveFolder;
            if (folder == null)
            {
                return;
            }

            if (folder.FileExists(externalFile.ArchiveFolderPath))
            {
                // The archive file is only deleted when present, so a missing file still lets the
                // external file object be removed.
                folder.Archive.BeginUpdate();
                folder.GetFile(externalFile.ArchiveFolderPath).Remove();
                folder.Archive.EndUpdate();
            }

            externalFile.Remove();
        }
    }
}
