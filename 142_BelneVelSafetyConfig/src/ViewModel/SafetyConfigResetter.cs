/*
 * Resets safety configuration state for a device controller. It clears the used drive numbers of
 * safety drives and resets parameter data objects to defaults through the mediator's parameter
 * access and data. It also removes the stored safety tool configuration. ResetSafetyTool deletes
 * the controller's SafetyConfig property inside an object store transaction and falls back to a
 * SafetyConfig folder under the controller's root path. When the store is an archive folder, it
 * removes that folder, clears pending transactions and saves the solution.
 */
using System;
using System.Collections.Generic;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.Parameters;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Model;

namespace BelneVel.SafetyConfig.ViewModel
{
    /// <inheritdoc />
    public class SafetyConfigResetter : ISafetyConfigResetter
    {
        /// <inheritdoc />
        public void ResetAllUsedDriveNumbers(IAtomsElementAccess atomsElementAccess, IDeviceController deviceController)
        {
            if (atomsElementAccess == null)
            {
                throw new ArgumentNullException(nameof(atomsElementAccess));
            }

            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            // Both arguments are validated, but only the element access is used to fetch the
            // drives; the set of previous numbers returned is ignored here.
            IList<ISafetyDrive> allDrives = atomsElementAccess.GetAllSafetyDrives();
            this.ResetUsedDriveNumbers(allDrives);
        }

        /// <inheritdoc />
        public HashSet<uint> ResetUsedDriveNumbers(IList<ISafetyDrive> drives)
        {
            // Each drive's number is collected before it is zeroed, so the set holds the distinct
            // previous numbers; for example, drives with 2, 2 and 5 give {2, 5}, and an empty list
            // gives an empty set.
            HashSet<uint> resetDriveNumbers = new HashSet<uint>();
            foreach (ISafetyDrive drive in drives)
            {
                resetDriveNumbers.Add(drive.UsedDriveNumber);
                drive.UsedDriveNumber = 0U;
            }

            return resetDriveNumbers;
        }

        /// <inheritdoc />
        public void ResetParameterObjectToDefaults(ISafetyConfigMediator safetyConfigMediator, IParameterDataObject parameterDataObject, IList<IValueData> excludeFromResetValues)
        {
            parameterDataObject.ResetParameterObjectToDefaults(safetyConfigMediator.ParameterAccess, safetyConfigMediator.Data, excludeFromResetValues);
        }
        
        /// <inheritdoc />
        public void ResetSafetyTool(IDeviceController deviceController)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            var objectStore = this.GetObjectStore(deviceController);
            // Starts empty, so the fallback path below applies when the controller holds no
            // SafetyConfig data.
            string toolDirectory = string.Empty;

            if (GetRepositoryForToolCommand.ContainsDataForTool(deviceController, "SafetyConfig"))
            {
                toolDirectory = deviceController.GetPropertyValue<string>("SafetyConfig");
                // The property value is read before deletion, and the deletion runs in a named
                // transaction committed by EndUpdate.
                using (OsTrans ost = new OsTrans(objectStore, "ResetSafetyConfiguration"))
                {
                    deviceController.DeleteProperty("SafetyConfig");
                    ost.EndUpdate();
                }
            }

            // The fallback is also used when the stored property value itself was null or empty.
            if (string.IsNullOrEmpty(toolDirectory))
            {                
                toolDirectory = ExternalFilesUtilities.GetRootPath(deviceController) + "\\SafetyConfig";
            }

            // Folder removal only happens when the object store is also an archive folder;
            // otherwise only the property is deleted.
            if (objectStore is Syritia.Archive.IArchiveFolder folder)
            {
                var toolFolder = folder.GetFolder(toolDirectory);
                if (toolFolder != null && toolFolder.Exists)
                {
                    // Delete folder in file system
                    toolFolder.Remove();

                    // Remove the new solution blob created from the project blob.
                    objectStore.CurrentTransactionDomain.ClearTransactions();

                    // We can not trust blob.UpdateState to be set correctly.
                    // Therefore we Save the solution always if something occured.
                    objectStore.Solution.Save();
                }
            }
        }

        /// <summary>
        /// Virtual, so derived types can supply a different object store than the controller's
        /// service.
        /// </summary>
        protected virtual IObjectStore GetObjectStore(IDeviceController deviceController)
        {
            return deviceController.GetService<IObjectStore>();
        }
    }
}
