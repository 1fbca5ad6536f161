/*
 * Contract for cleanup passes over a solution's object model. One pass clears the file model.
 * Others make sure external files, resource description entries and supply voltage properties
 * exist. The rest remove extra axis couplings, duplicate or orphaned external files, and orphaned
 * file histories. Most passes take the object store to work in, and the file-history pass also
 * takes an IOrphanedFileHistoryRemover.
 */
using System.Collections.Generic;

using Syritia.ObjectStore;

using BelneVel.Atoms;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Commands;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.AtomsServices
{
    public interface ISolutionCleaner
    {
        void ClearFileModel(IAtomsServices atomsServices, IObjectStore objectStore);
        void EnsureExternalFilesForAllArchiveFiles(ICell cell, IObjectStore objectStore, IAddExternalFileCommand addExternalFileCommand);
        void EnsureResourceDescriptionEntriesForAllControllers(IObjectStore objectStore, IEnumerable<IDeviceController> deviceControllers);
        void EnsureSupplyVoltagePropertiesForAllControllers(IObjectStore objectStore, IEnumerable<IDeviceController> deviceControllers);
        void RemoveExtraAxisCouplings(ICell theCell, IObjectStore objectStore);
        void RemoveMultipleExternalFiles(ICell theCell);
        void RemoveOrphanedExternalFiles(ICell theCell, IObjectStore objectStore);
        void RemoveOrphanedFileHistories(IOrphanedFileHistoryRemover orphanedFileHistoryRemover, ICell theCell, IObjectStore objectStore);
    }
}
