/*
 * Updates a controller by exchanging it for the controller read from a downloaded project, not by
 * merging changes. Update runs fixed steps and reports progress for each. If the working cell has
 * no identifier, it takes the one from the device info. It then reads the controller from the
 * project file through ProjectHandling, makes a catalog copy of it, and passes the target, local
 * and catalog controllers to DoUpdate. Cancellation is checked between steps, and a cancel after
 * the project is read gets the same cleanup as a finished update: close, then delete if
 * DeleteProject is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.CellConfiguration.Contracts;
using BelneVel.CellConfiguration.Properties;
using BelneVel.WorkVisualCommonUI.Progress;
using BelneVel.WorkVisualCommonUI.OnlineAccess;

namespace BelneVel.CellConfiguration.UpdateLogic
{
    /// <summary>
    /// This class implements "exchange logic" for controller updates. With this kind of update the complete
    /// controller will be exchanged even if only a few data change.
    /// </summary>
    public partial class ExchangeUpdateHandler : IUpdateHandler
    {
        private readonly ICommandProvider commandProvider;

        private readonly IToolBaseManagement toolBaseManagement;

        private readonly ITransactionService transactionService;

        public ExchangeUpdateHandler(
            ICommandProvider commandProvider,
            IToolBaseManagement toolBaseManagement,
            ITransactionService transactionService,
            IProjectHandling projectHandling,
            IObjectStore localStore)
        {
            this.commandProvider = commandProvider;
            this.toolBaseManagement = toolBaseManagement;
            this.transactionService = transactionService;
            ProjectHandling = projectHandling;
            LocalStore = localStore;
            // Defaults to true, so the temporary project is removed after the update unless the
            // caller clears this flag.
            DeleteProject = true;
        }

        public bool DeleteProject { get; set; }

        public IProjectHandling ProjectHandling { get; private set; }

        /// <summary>
        /// This object store is used as local store while reading controllers to update.
        /// </summary>
        public IObjectStore LocalStore { get; set; }

        public void Update(ControllerUpdateInformation updateInfo, IProgressReporter progressReporter)
        {
            // A cancel before any work returns at once, before the project is read or closed.
            if (progressReporter.Canceled)
            {
                return;
            }

            // The null-conditional passes null when DeviceInfo is missing, and UpdateCellId then
            // leaves the cell unchanged.
            UpdateCellId(GetWorkingCell(LocalStore), updateInfo.DeviceInfo?.CellId);

            // Progress moves through 10, 50, 60, 80, 90, optionally 95 when the project is
            // deleted, and finally 100.
            progressReporter.Progress(10, Resources.ExtractingControllerFromProject);
            var localController = ProjectHandling.GetLocalDeviceController(updateInfo.FileInfo);
            // The cancel check follows the project read so that the opened project is still
            // closed, and deleted when DeleteProject is set.
            if (progressReporter.Canceled)
            {
                ProjectHandling.Close();
                if (DeleteProject)
                {
                    ProjectHandling.Delete();
                }
                return;
            }
            progressReporter.Progress(50, Resources.CreatingCatalogCopy);
            var catalogController = ProjectHandling.CreateCatalogCopy(localController);
            if (progressReporter.Canceled)
            {
                ProjectHandling.Close();
                if (DeleteProject)
                {
                    ProjectHandling.Delete();
                }
                return;
            }
            progressReporter.Progress(60, Resources.ExchangingController);
            DoUpdate(updateInfo.ControllerToUpdate, localController, catalogController);

            progressReporter.Progress(80, Resources.ExchangingController);
            progressReporter.Progress(90, Resources.DeletingTempData);
            ProjectHandling.Close();
            if (DeleteProject)
            {
                progressReporter.Progress(95, Resources.DeletingTempData);
                ProjectHandling.Delete();
            }
            progressReporter.Progress(100, Resources.UpdateCompleted);
        }

        /// <summary>
        /// Returns null when the solution is not open. Otherwise it prefers the working project
        /// over the working catalog and returns the first cell that Select yields. It also returns
        /// null when neither exists, when no cell is found, or when the first item is null.
        /// </summary>
        private static ICell GetWorkingCell(IObjectStore objectStore)
        {
            if (!objectStore.Solution.IsOpen)
            {
                return null;
            }

            IEnumerator<ICell> cells = null;

            if (objectStore.Solution.WorkingProject != null)
            {
                cells = objectStore.Solution.WorkingProject.Select<ICell>(true).GetEnumerator();
            }
            else if (objectStore.Solution.WorkingCatalog != null)
            {
                cells = objectStore.Solution.WorkingCatalog.Select<ICell>(true).GetEnumerator();
            }

            if (cells != null && cells.MoveNext())
            {
                if (cells.Current != null)
                {
                    return cells.Current;
                }
            }

            return null;
        }

        /// <summary>
        /// Copies Identifier, BaseAddress, FirmwareVersion and DisplayName from reference to
        /// toAdjust, but only where the reference value is non-empty and different. For example, a
        /// reference Identifier "A" against "B" sets "A", while an empty reference FirmwareVersion
        /// keeps the existing one. Equals returns false against null, so a null target value is
        /// overwritten.
        /// </summary>
        private static void AdjustControllerProperties(IDeviceController reference, IDeviceController toAdjust)
        {
            if (!string.IsNullOrEmpty(reference.Identifier) && !reference.Identifier.Equals(toAdjust.Identifier))
            {
                toAdjust.Identifier = reference.Identifier;
            }

            if (!string.IsNullOrEmpty(reference.BaseAddress) && !reference.BaseAddress.Equals(toAdjust.BaseAddress))
            {
                toAdjust.BaseAddress = reference.BaseAddress;
            }

            if (!string.IsNullOrEmpty(reference.FirmwareVersion) &&
                !reference.FirmwareVersion.Equals(toAdjust.FirmwareVersion))
            {
                toAdjust.FirmwareVersion = reference.FirmwareVersion;
            }

            if (!string.IsNullOrEmpty(reference.DisplayName) && !reference.DisplayName.Equals(toAdjust.DisplayName))
            {
                toAdjust.DisplayName = reference.DisplayName;
            }
        }

        /// <summary>
        /// Walks the domain-object tree recursively and adds a "PropertiesRoot" node created in the
        /// given store to each composite that lacks one. Objects that are not composites end the
        /// recursion.
        /// </summary>
        private void EnsurePropertiesRootNode(IObjectStore store, INamedDomainObject namedDomainObject)
        {
            var composite = namedDomainObject as IComposite;
            if (composite == null)
            {
                return;
            }

            if (!composite.Contains("PropertiesRoot"))
            {
                var propertiesNode = store.CreateDomainObject<IPropertiesNode>("PropertiesRoot");
                composite.Add(propertiesNode);
            }

            // Children are enumerated after a missing node is added, so the new node is visited as
            // well.
            foreach (var node in composite.GetChildren<INamedDomainObject>())
            {
                this.EnsurePropertiesRootNode(store, node);
            }
        }

        /// <summary>
        /// Returns -1 when the controller's parent is not a cell. Otherwise it returns the
        /// controller's position in that cell's DeviceControllers.
        /// </summary>
        private int GetOriginalIndex(IDeviceController originalController)
        {
            var originalParent = originalController.Parent as ICell;
            if (originalParent == null)
            {
                return -1;
            }

            return originalParent.DeviceControllers.IndexOf(originalController);
        }

        /// <summary>
        /// An existing cell identifier is never overwritten. A null id is ignored, but an empty
        /// string passes the null check and is assigned.
        /// </summary>
        private void UpdateCellId(ICell cell, string cellIdToSet)
        {
            if ((cell != null) && string.IsNullOrEmpty(cell.Identifier) && (cellIdToSet != null))
            {
                cell.Identifier = cellIdToSet;
            }
        }
    }
}
