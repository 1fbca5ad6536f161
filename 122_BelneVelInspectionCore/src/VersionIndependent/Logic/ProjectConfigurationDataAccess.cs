/*
 * Loads inspection plan configurations stored as XML files inside a device controller's custom
 * file archive. The caller's folder path is rewritten into a list of folder names under
 * "ExternalFiles" below the controller's root folder, and ExternalFilesUtilities.GetFolderFromPath
 * resolves that list to an archive folder. Each "*.xml" file in that folder is opened and passed
 * to DataAccessHelper.Load. Every file produces one DeserializationResult, either with the loaded
 * configuration or marked DeserializationFailed. Exceptions are logged and end the loop, and the
 * list built up to that point is returned.
 */
using Syritia.Archive;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using System;
using System.Collections.Generic;
using System.Linq;

using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;

namespace BelneVel.InspectionCore.VersionIndependent.Logic
{
    /// <summary>
    /// DataAccess for Project Data Files
    /// </summary>
    /// <seealso cref="BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.IProjectConfigurationDataAccess" />
    public class ProjectConfigurationDataAccess : IProjectConfigurationDataAccess
    {
        /// <summary>
        /// Passed on to DataAccessHelper.Load, so deserialization errors for individual files are
        /// logged through the same logger.
        /// </summary>
        private readonly IInspectionLogger inspectionLogger;

        /// <summary>Initializes a new instance of the <see cref="ProjectConfigurationDataAccess"/> class.</summary>
        /// <param name="inspectionLogger">The inspection logger.</param>
        /// <exception cref="ArgumentNullException">
        /// inspectionLogger
        /// </exception>
        public ProjectConfigurationDataAccess([NotNull] IInspectionLogger inspectionLogger)
        {
            if (inspectionLogger == null)
            {
                throw new ArgumentNullException(nameof(inspectionLogger));
            }

            this.inspectionLogger = inspectionLogger;
        }

        /// <summary>Loads the inspection plans.</summary>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="inspectionPlanArchiveFolderPath">The inspection plan archive folder path.</param>
        /// <returns>
        /// List of <see cref="InspectionPlanConfiguration" />
        /// </returns>
        /// <exception cref="System.ArgumentNullException">deviceController</exception>
        /// <exception cref="System.ArgumentException">Argument is null or empty - inspectionPlanArchiveFolderPath</exception>
        public IList<DeserializationResult> LoadInspectionPlans([NotNull] IDeviceController deviceController, string inspectionPlanArchiveFolderPath)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            if (string.IsNullOrEmpty(inspectionPlanArchiveFolderPath))
            {
                throw new ArgumentException("Argument is null or empty", nameof(inspectionPlanArchiveFolderPath));
            }

            var inspectionPlans = new List<DeserializationResult>();
            try
            {
                // The archive root comes from the controller itself; the caller's path is resolved
                // relative to it, not against the local file system.
                string rootPath = ExternalFilesUtilities.GetRootPath(deviceController);
                IArchiveFolder rootFolder = deviceController.Root().CustomFileArchive.GetFolder(rootPath);

                // For example, "C:\Plans\Line1" becomes "C\Plans\Line1", then
                // ["C","Plans","Line1"], and after the insert
                // ["ExternalFiles","C","Plans","Line1"].
                inspectionPlanArchiveFolderPath = inspectionPlanArchiveFolderPath.Replace(":", string.Empty);
                var folders = inspectionPlanArchiveFolderPath.Split('\\').ToList();
                folders.Insert(0, "ExternalFiles");

                // Starts true and is cleared only by the callback below, so the warning is written
                // only if GetFolderFromPath invokes that callback.
                bool folderExists = true;
                IArchiveFolder inspectionArchiveFolder = ExternalFilesUtilities.GetFolderFromPath(
                    rootFolder,
                    folders,
                    folder =>
                    {
                        folderExists = false;
                    });

                if (!folderExists)
                {
                    // Logging the warning does not return; the method carries on with whatever
                    // folder GetFolderFromPath returned.
                    inspectionLogger.WriteWarning("Folder '" + inspectionPlanArchiveFolderPath + "' does not exists within devicecontroller " + deviceController.Identifier);
                }

                // Unlike the local-directory loader, no "_Result.xml" files are filtered out here,
                // so every XML file in the folder is treated as a plan.
                IArchiveFile[] filesOfFolder = inspectionArchiveFolder.GetFiles("*.xml");

                if (!filesOfFolder.Any())
                {
                    // An empty folder returns an empty list without logging anything.
                    return inspectionPlans;
                }

                foreach (IArchiveFile archiveFile in filesOfFolder)
                {
                    // Each archive stream is disposed before the next file is opened, so only one
                    // file is held open at a time.
                    using (var fileStream = archiveFile.OpenRead())
                    {
                        // DataAccessHelper.Load returns null after logging its own error when the
                        // content cannot be deserialized; the file name is passed in only for that
                        // message.
                        InspectionPlanConfiguration deserializedInspectionPlan = DataAccessHelper.Load(fileStream, archiveFile.Name, this.inspectionLogger);

                        if (deserializedInspectionPlan != null)
                        {
                            var deserializationResult = new DeserializationResult();
                            deserializationResult.FileName = archiveFile.Name;
                            deserializationResult.InspectionPlanConfiguration = deserializedInspectionPlan;
                            inspectionPlans.Add(deserializationResult);
                        }
                        else
                        {
                            // A failed file still adds an entry with its name and
                            // DeserializationFailed, so callers see one result per XML file.
                            DeserializationResult deserializationResult = new DeserializationResult();
                            deserializationResult.ErrorType = DeserializationErrorType.DeserializationFailed;
                            deserializationResult.InspectionPlanConfiguration = null;
                            deserializationResult.FileName = archiveFile.Name;
                            inspectionPlans.Add(deserializationResult);              
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // If an exception occurs part-way through, it is logged and the results already
                // added are returned instead of rethrowing.
                inspectionLogger.WriteError(ex, "Project inspection plans could not be loaded.");
            }

            return inspectionPlans;
        }
    }
}
