/*
 * Deletes file history entries from a project's cell and its device controllers when an entry's
 * external file path does not start with the name of one of those controllers. RemoveHistories
 * checks its argument and that the solution is open, finds the project's single cell, and collects
 * the controller names once. It runs the cell pass first, then one pass per controller. Each pass
 * selects the histories to drop and executes a removal command on each one against that same
 * target. One file history manager is created per run and shared by every pass; progress goes to
 * the debug log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.AtomsServices.Commands.Implementation;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.OptionHandling.DependencyNode;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Logging;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using AtomsFileHistoryManager = BelneVel.AtomsServices.Interfaces.FileHistoryManager.FileHistoryManager;
using AtomsFileHistory = BelneVel.AtomsServices.Interfaces.FileHistoryManager.FileHistory;
using AtomsIFileHistoryManager = BelneVel.AtomsServices.Interfaces.FileHistoryManager.IFileHistoryManager;

namespace BelneVel.AtomsServices.OptionHandling
{
    /// <summary>
    /// Remove orphaned file history entries whose corresponding external files have been deleted from the project.
    /// </summary>
    public class OrphanedFileHistoryRemover : IOrphanedFileHistoryRemover
    {
        public void RemoveHistories(IObjectStore projectObjectStore)
        {
            if (projectObjectStore == null)
            {
                throw new ArgumentNullException("projectObjectStore");
            }

            // Safety belt -- shouldn't happen, since this should run on project open.
            if (!projectObjectStore.Solution.IsOpen)
            {
                // Returns without logging anything, so a closed solution leaves no trace in the
                // log.
                return;
            }

            // SingleOrDefault yields null when the working project has no cell child and throws
            // when it has more than one.
            var cell = projectObjectStore.Solution.WorkingProject.Children.OfType<ICell>().SingleOrDefault();
            if (cell == null)
            {
                WriteToLog("No cell found in project -- nothing to do.");
                return;
            }

            // This list is the keep-list for every pass, so a history under any controller's
            // folder survives on the cell and on each controller.
            var deviceControllerNames = cell.DeviceControllers.Select(controller => controller.Name).ToList();
            var fileHistoryManager = new AtomsFileHistoryManager(new DependencyFileInfoBuilder());

            var fileHistories = GetFileHistoriesToRemove(fileHistoryManager, cell, projectObjectStore, deviceControllerNames);
            ExecuteFileHistoryRemoval(projectObjectStore, cell, fileHistoryManager, fileHistories);

            foreach (var deviceController in cell.DeviceControllers)
            {
                fileHistories = GetFileHistoriesToRemove(fileHistoryManager, deviceController, projectObjectStore, deviceControllerNames);
                ExecuteFileHistoryRemoval(projectObjectStore, deviceController, fileHistoryManager, fileHistories);
            }

            WriteToLog("Orphaned file history removal finished.");
        }

        private static void ExecuteFileHistoryRemoval(IObjectStore objectStore, INamedDomainObject directTarget, AtomsIFileHistoryManager fileHistoryManager, IEnumerable<AtomsFileHistory> fileHistories)
        {
            // A single command instance is reused for all histories removed from this target.
            var removeFileFromProjectFileHistoryCommand = new RemoveFileFromProjectFileHistoryCommand(objectStore, fileHistoryManager);

            foreach (var fileHistory in fileHistories)
            {
                WriteToLog("Removing the following orphaned history entry: {0}", fileHistory.OriginalExternalFilePath);
                removeFileFromProjectFileHistoryCommand.Execute(fileHistory, directTarget);
            }
        }

        private static IEnumerable<AtomsFileHistory> GetFileHistoriesToRemove(AtomsIFileHistoryManager fileHistoryManager, INamedDomainObject domainObject, IObjectStore objectStore, ICollection<string> deviceControllerNames)
        {
            var fileHistories = from history in fileHistoryManager.GetFileHistories(domainObject, objectStore, false)
                                select history;

            // The prefix is the text before the first "\ExternalFiles". For example,
            // "KRC1\ExternalFiles\a.src" gives "KRC1" and is kept if a controller is named "KRC1".
            // A path without that marker yields the whole path, which normally matches no name, so
            // the entry is removed. List.Contains compares names case-sensitively.
            return fileHistories.Where(history => !deviceControllerNames.Contains(history.OriginalExternalFilePath.Split(new[] { @"\ExternalFiles" }, StringSplitOptions.None).First()));
        }

        private static void WriteToLog(string message, params object[] parameters)
        {
            // The message is a composite format string, so literal braces in it must be doubled.
            var msg = string.Format(message, parameters);
            DebugLogger.WriteInfo("General", msg, 0);
        }
    }
}
