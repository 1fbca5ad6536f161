/*
 * Decides how the ProConOS external-files folder of a source controller is merged into a target
 * controller, and carries that merge out. CreateViewModel compares the two folders, by existence
 * and then by a hash over their files, and stores the resulting MergeAction in a node view model.
 * Merge later takes that node and first clears the target folder together with its external-file
 * records in one object-store transaction. Unless the action is TargetRemoval, it then copies
 * every file of the source folder across. Tree refresh stays suspended for the whole merge and is
 * switched back on in a finally block.
 */
using System;
using System.Drawing;
using System.Linq;
using Syritia.Archive;
using Syritia.Components;
using Syritia.UIFramework;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.Atoms.Device;
using BelneVel.SignalConnection.KrcIoAdapter.Merge.Contracts;
using BelneVel.SignalConnection.KrcIoAdapter.Merge.Interfaces;
using BelneVel.Merge;
using BelneVel.Merge.UI;
using System.Collections.Generic;

namespace BelneVel.SignalConnection.KrcIoAdapter.Merge.Implementations
{
    public class PlcFilesManager : IPlcMergeManager
    {
        public PlcFilesManager([NotNull] ICommonResourceService2 commonResourceService, [NotNull] IUIFramework2 uiFramework, [NotNull] IArchiveFolderServices archiveFolderServices)
        {
            if (commonResourceService == null)
                throw new ArgumentNullException("commonResourceService");
            if (uiFramework == null)
                throw new ArgumentNullException("uiFramework");
            if (archiveFolderServices == null)
                throw new ArgumentNullException("archiveFolderServices");

            this.commonResourceService = commonResourceService;
            this.uiFramework = uiFramework;
            this.archiveFolderServices = archiveFolderServices;
        }

        public void Merge(PlcNodeViewModel plcNodeViewModel)
        {
            IDeviceController targetDeviceController = plcNodeViewModel.TargetDeviceController;
            IDeviceController sourceDeviceController = plcNodeViewModel.SourceDeviceController;

            // The same context is set to true before any change and reset in the finally block, so
            // an exception while deleting or copying does not leave tree refresh suspended.
            IContext suspendTreeRefreshContext = uiFramework.GetContext("BelneVel.SuspendTreeRefresh");

            try
            {
                suspendTreeRefreshContext.Value = true;

                IArchiveFolder targetProconosFolder = GetProconosFolder(targetDeviceController);
                if (targetProconosFolder != null)
                {
                    //# Wird das ganze ProConOs-Verzeichnis im Zielcontroller gelöscht, müssen auch die ExternalFiles des Ordners aus der GOB gelöscht werden. 
                    using (OsTrans osTrans = new OsTrans(targetDeviceController.GetService<IObjectStore>(), "Deleting ProConOs folder from target controller."))
                    {
                        // Removes the records for files in the folder and in all its subfolders.
                        // The trailing separator keeps a sibling folder such as "ProConOS2"
                        // untouched. ToList takes a snapshot first, so removing entries does not
                        // change the sequence being enumerated.
                        targetDeviceController.ExternalFiles.Where(x => x.ArchiveFolderPath == targetProconosFolder.FullName || x.ArchiveFolderPath.StartsWith(targetProconosFolder.FullName + "\\")).ToList().ForEach(x => x.Remove());

                        // The folder itself goes only after its file records are gone, inside the
                        // same transaction.
                        targetProconosFolder.Remove();

                        osTrans.EndUpdate();
                    }
                }

                // With TargetRemoval the source has no ProConOS folder, so clearing the target is
                // the whole merge.
                if (plcNodeViewModel.MergeAction == MergeAction.TargetRemoval)
                    return;

                IArchiveFolder sourceProconosFolder = GetProconosFolder(sourceDeviceController);

                // Both Addition and TargetReplacement reach this point with the target folder
                // absent, so the source folder is copied in full rather than file by file against
                // old content.
                CopyFolder(targetDeviceController, sourceDeviceController, sourceProconosFolder);
            }
            finally
            {
                suspendTreeRefreshContext.Value = false;
            }

        }

        public PlcNodeViewModel CreateViewModel(IDeviceController targetDeviceController, IDeviceController sourceDeviceController)
        {
            Icon filesIcon = commonResourceService.GetIcon("TreeFolder.Icon@BelneVel.Common");
            string displayText = commonResourceService.GetString("Merge.PLCFiles@BelneVel.SignalConnection.KrcIoAdapter.Common");
            MergeAction mergeAction = GetNecessaryMergeAction(targetDeviceController, sourceDeviceController);

            return new PlcNodeViewModel
            {
                Icon = filesIcon,
                MergeAction = mergeAction,
                SourceDisplayName = displayText,
                TargetDisplayName = displayText,
                TargetDeviceController = targetDeviceController,
                SourceDeviceController = sourceDeviceController
            };
        }

        private void CopyFolder(IDeviceController destinationController, IDeviceController sourceController, IArchiveFolder sourceFolder)
        {
            // Selects the files in the folder and its subfolders; a sibling folder whose name only
            // starts with the same text is not copied.
            List<IExternalFile> externalFiles = sourceController.ExternalFiles.Where(x => x.ArchiveFolderPath == sourceFolder.FullName || x.ArchiveFolderPath.StartsWith(sourceFolder.FullName + "\\")).ToList();

            // One command instance, bound to the destination's object store, is reused for every
            // file.
            AddExternalFileCommand addExternalFileCommand = new AddExternalFileCommand(destinationController.GetService<IObjectStore>());

            foreach (IExternalFile externalFile in externalFiles)
            {
                // The relative path comes from each file's own archive folder path, so files from
                // subfolders keep their place below the destination's external files.
                string relPath = ExternalFilesUtilities.BuildPathRelativeToExternalFiles(externalFile.ArchiveFolderPath);
                addExternalFileCommand.Execute(destinationController, externalFile.Manifest, externalFile, relPath);
            }
        }

        /// <summary>
        /// Example: both folders missing gives NoAction; target missing and source present gives
        /// Addition; target present and source missing gives TargetRemoval. With both present and
        /// file hashes of 17 and 42 the result is TargetReplacement, and with equal hashes it is
        /// NoAction. Equal hashes are taken as equal content.
        /// </summary>
        private MergeAction GetNecessaryMergeAction(IDeviceController targetDeviceController, IDeviceController sourceDeviceController)
        {
            IArchiveFolder targetProconosFolder = GetProconosFolder(targetDeviceController);
            IArchiveFolder sourceProconosFolder = GetProconosFolder(sourceDeviceController);

            if (targetProconosFolder == null && sourceProconosFolder == null)
            {
                return MergeAction.NoAction;
            }

            if (targetProconosFolder == null)
            {
                return MergeAction.Addition;
            }

            if (sourceProconosFolder == null)
            {
                return MergeAction.TargetRemoval;
            }

            int targetHashCode = archiveFolderServices.BuildHashCodeOnFiles(targetProconosFolder);
            int sourceHashCode = archiveFolderServices.BuildHashCodeOnFiles(sourceProconosFolder);

            if (targetHashCode != sourceHashCode)
            {
                return MergeAction.TargetReplacement;
            }

            return MergeAction.NoAction;
        }

        private IArchiveFolder GetProconosFolder(IDeviceController deviceController)
        {
            // The controller's object store serves as the root archive folder. The looked-up path
            // is the controller's root path followed by "\ExternalFiles\ProConOS"; for a root path
            // "C1" this gives "C1\ExternalFiles\ProConOS".
            IArchiveFolder rootFolder = (IArchiveFolder)deviceController.GetService<IObjectStore>();
            string proconosFolderPath = ExternalFilesUtilities.GetRootPath(deviceController) + "\\ExternalFiles\\ProConOS";

            // Null means the controller has no PLC files. Merge and GetNecessaryMergeAction both
            // test for this case.
            if (!rootFolder.FolderExists(proconosFolderPath))
            {
                return null;
            }

            return rootFolder.GetFolder(proconosFolderPath);
        }

        private readonly IArchiveFolderServices archiveFolderServices;
        private readonly ICommonResourceService2 commonResourceService;
        private readonly IUIFramework2 uiFramework;
    }
}
