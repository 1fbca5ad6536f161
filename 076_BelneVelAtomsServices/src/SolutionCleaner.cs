/*
 * Repairs a cell's solution data through separate routines that share no state: clearing the file
 * model, adding manifests for archive files that lack one, filling predefined resource lists,
 * setting nominal supply voltage, removing external file entries that are duplicated or whose
 * archive file is gone, collapsing repeated axis couplings, and removing orphaned file histories.
 * Most routines return early on null input. Two of them run inside an OsTrans and call EndUpdate
 * only after the whole loop finishes. The removal routines first collect their targets and then
 * remove them, logging and skipping any entry that throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Syritia.Archive;
using Syritia.Atom;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using JetBrains.Annotations;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Logging;

using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.AtomsServices
{
    public class SolutionCleaner : ISolutionCleaner
    {
        #region Constants

        private const string DeleteDuplicateFilesString = "Delete duplicate external file: ";

        private const string DeleteOrphanedFilesLogString = "Delete orphaned external file: ";

        #endregion

        #region ISolutionCleaner Members

        public void ClearFileModel(BelneVel.AtomsServicesInterfaces.IAtomsServices atomsServices, Syritia.ObjectStore.IObjectStore objectStore)
        {
            var model = FileModelProvider.GetInstance(atomsServices, objectStore);
            model.ClearAll();
        }

        public void EnsureExternalFilesForAllArchiveFiles(ICell cell, IObjectStore objectStore, IAddExternalFileCommand addExternalFileCommand)
        {
            // If any of the three arguments is null, the method does nothing and reports no error.
            if (cell == null || objectStore == null || addExternalFileCommand == null)
            {
                return;
            }

            foreach (IDeviceController controller in cell.DeviceControllers)
            {
                IArchiveFolder controllerFileSource = ExternalFilesUtilities.GetExternalFilesRepository(objectStore, controller);
                IEnumerable<string> fileArchivePathsWithExternalFileManifest = controller.ExternalFiles.Select(x => x.ArchiveFolderPath);
                // This is a case-insensitive set difference. If the repository holds "a\x" and
                // "b\y" and a manifest already refers to "A\X", only "b\y" is left to receive a
                // manifest.
                IEnumerable<string> archiveFilePathsWithoutExternalFileManifest = controllerFileSource.FlatFileList().Except(fileArchivePathsWithExternalFileManifest, StringComparer.OrdinalIgnoreCase);

                IArchive archive = controllerFileSource.Archive;
                foreach (var path in archiveFilePathsWithoutExternalFileManifest)
                {
                    var pathRelativeToExternalFiles = path.BuildPathRelativeToExternalFiles();
                    IArchiveFile toAdd = ExternalFilesUtilities.GetArchiveFile(archive, pathRelativeToExternalFiles, controller);
                    // Cuts the file name off the end to leave the folder part. For example,
                    // "C\KRC\R1\prog.src" with name "prog.src" becomes "C\KRC\R1\".
                    string fullpath = pathRelativeToExternalFiles.Substring(0, pathRelativeToExternalFiles.LastIndexOf(toAdd.Name, StringComparison.InvariantCultureIgnoreCase));
                    // A colon goes before the first backslash, so "C\KRC\R1\" becomes
                    // "C:\KRC\R1\". With no backslash, IndexOf returns -1 and Insert throws.
                    fullpath = fullpath.Insert(fullpath.IndexOf("\\", StringComparison.InvariantCultureIgnoreCase), ":");
                    // The new manifest pairs the drive-style folder with the file name and is
                    // marked OnCopy. The command also receives the archive file and its relative
                    // path.
                    addExternalFileCommand.Execute(controller, ExternalFilesUtilities.CreateManifest(fullpath, toAdd.Name, ExternalFileAdditionType.OnCopy), toAdd, pathRelativeToExternalFiles);
                }
            }
        }

        /// <summary>
        /// Only deviceControllers is checked for null here; objectStore goes straight into the
        /// transaction.
        /// </summary>
        public void EnsureResourceDescriptionEntriesForAllControllers(IObjectStore objectStore, IEnumerable<IDeviceController> deviceControllers)
        {
            if (deviceControllers == null)
            {
                return;
            }

            // EndUpdate is reached only after every controller is processed, so an exception
            // inside the loop leaves the using block without it.
            using (OsTrans osTrans = new OsTrans(objectStore, "EnsureResourceDescriptionEntriesForAllControllers"))
            {
                foreach (var controller in deviceControllers)
                {
                    var resources = controller.Resources;

                    // Enum.GetValues visits every PredefinedResourceList member, so each
                    // controller gets every predefined list repaired.
                    foreach (var prdefinedList in Enum.GetValues(typeof(PredefinedResourceList)))
                    {
                        DefaultResourceHandling.FixResourceList(objectStore, controller, resources, (PredefinedResourceList)prdefinedList);
                    }
                }

                osTrans.EndUpdate();
            }
        }

        public void EnsureSupplyVoltagePropertiesForAllControllers(IObjectStore objectStore, IEnumerable<IDeviceController> deviceControllers)
        {
            if (objectStore == null || deviceControllers == null)
            {
                return;
            }

            using (OsTrans osTrans = new OsTrans(objectStore, "EnsureSupplyVoltagePropertiesForAllControllers"))
            {
                // The query is lazy and runs inside the transaction. It keeps only controllers
                // whose generation is not Krc4 and that have no nominal voltage yet.
                var controllersWithMissingSupplyVoltageProperty =
                    deviceControllers
                        .Where(x => x.GetControllerGenerationType() != DeviceControllerServices.ControllerGenerationType.Krc4)
                        .Where(controller => !controller.HasNominalVoltage());

                foreach (var _controller in controllersWithMissingSupplyVoltageProperty)
                {
                    // Copies the controller's current supply voltage into the nominal supply
                    // voltage property.
                    _controller.SetNominalSupplyVoltage(_controller.GetSupplyVoltage());
                }

                osTrans.EndUpdate();
            }
        }

        /// <summary>
        /// objectStore is not checked for null; it is passed on to GetArchiveFile for each file.
        /// </summary>
        public void RemoveOrphanedExternalFiles(ICell theCell, IObjectStore objectStore)
        {
            if (theCell == null)
            {
                return;
            }

            // Files are collected first and removed in a second pass, so ExternalFiles is not
            // changed while it is being enumerated.
            IList<IExternalFile> filesToRemove = new List<IExternalFile>();
            foreach (var controller in theCell.DeviceControllers)
            {
                foreach (var file in controller.ExternalFiles)
                {
                    try
                    {
                        if (!file.GetArchiveFile(objectStore).Exists)
                        {
                            filesToRemove.Add(file);
                        }
                    }
                    catch (Exception ex)
                    {
                        // If the existence check throws, the file is logged and kept, not removed.
                        DebugLogger.WriteError(ex);
                    }
                }
            }

            foreach (var fileToRemove in filesToRemove)
            {
                try
                {
                    // The log line names the file's parent and the manifest's action parameter
                    // before the entry is removed.
                    DebugLogger.WriteInfo("General", DeleteOrphanedFilesLogString + fileToRemove.Parent.DefaultName() + " - " + fileToRemove.Manifest.ActionParameter);
                    fileToRemove.Remove();
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                }
            }
        }

        /// <summary>
        /// Deduplicates connections on kinematic machines, but only for machines with more than 20
        /// connections; smaller lists stay as they are.
        /// </summary>
        public void RemoveExtraAxisCouplings(ICell theCell, IObjectStore objectStore)
        {
            if (theCell == null)
            {
                return;
            }

            var allCouplings = theCell
                .PhysicalObjects
                .OfType<IKinematicMachine>();

            foreach (var couplings in allCouplings)
            {
                IDomainObjectList<IDomainObjectConnection> conns = couplings.Connections;
                if (((ICollection)conns).Count > 20)
                {
                    // The 20 is only the starting capacity; the dictionary grows as needed.
                    var uniqueConns = new Dictionary<string, IDomainObjectConnection>(20);
                    foreach (var current in conns)
                    {
                        if (current is IAxisCouplingConnection)
                        {
                            // The key is the source path followed directly by the sink path. Three
                            // couplings from S to T share one key, and only the first one is kept.
                            // A coupling with neither endpoint gets the empty key, so all such
                            // couplings collapse into one.
                            string connKey = string.Empty;
                            if (current.Source != null)
                            {
                                connKey = current.Source.AbsolutePath();
                            }
                            if (current.Sink != null)
                            {
                                connKey += current.Sink.AbsolutePath();
                            }
                            if (!uniqueConns.ContainsKey(connKey))
                            {
                                uniqueConns.Add(connKey, current);
                            }
                        }
                        else
                        {
                            // Other connections are keyed by their own path. A later one with the
                            // same path replaces the earlier one, unlike couplings, where the
                            // first one is kept.
                            uniqueConns[current.AbsolutePath()] = current;
                        }
                    }
                    ((IList)conns).Clear();
                    foreach (var uniqueConn in uniqueConns.Values)
                    {
                        // The list is rebuilt from copies made by the domain object manager, not
                        // from the surviving originals.
                        conns.Add(objectStore.DomainObjectManager.Copy(uniqueConn) as IDomainObjectConnection);
                    }
                    uniqueConns.Clear();
                }
            }
        }
        
        public void RemoveOrphanedFileHistories(IOrphanedFileHistoryRemover orphanedFileHistoryRemover, ICell theCell, IObjectStore objectStore)
        {
            // objectStore.Solution is read before theCell is checked, so the solution type gates
            // the call first. Only editable solutions are processed.
            if (objectStore.Solution.SolutionType != SolutionType.Editable || theCell == null)
            {
                return;
            }

            try
            {
                orphanedFileHistoryRemover.RemoveHistories(objectStore);
            }
            catch (Exception ex)
            {
                // Any failure in the remover is logged and swallowed, so the caller is not told
                // about it.
                DebugLogger.WriteError(ex);
            }
        }

        public void RemoveMultipleExternalFiles(ICell theCell)
        {
            if (theCell == null)
            {
                return;
            }

            List<IExternalFile> filesToDelete = new List<IExternalFile>();
            foreach (var controller in theCell.DeviceControllers)
            {
                // Groups each controller's files by archive folder path using current-culture,
                // case-insensitive comparison. "A\x", "a\X" and "B\y" give one group of two.
                foreach (var duplicates in controller.ExternalFiles
                                .GroupBy(file => file.ArchiveFolderPath, StringComparer.CurrentCultureIgnoreCase)
                                .Where(group => group.Count() > 1)
                                .Select(files => files.ToList()))
                {
                    // Index 0 is kept and every later member of the group is queued for removal.
                    // In the example, "a\X" is removed.
                    filesToDelete.AddRange(
                        duplicates.Where((externalFile, index) => index != 0));
                }
            }

            foreach (var externalFile in filesToDelete)
            {
                try
                {
                    DebugLogger.WriteInfo("General", DeleteDuplicateFilesString + externalFile.Parent.DefaultName() + " - " + externalFile.Manifest.ActionParameter);
                    externalFile.Remove();
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                }
            }
        }
        #endregion
    }
}
