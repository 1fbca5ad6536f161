/*
 * Reads, writes and removes a device's file manipulation history records. Every record lives in
 * one list, serialized as XML into a property of a properties node under the device controller's
 * PropertiesRoot, and each change loads the whole list, edits it in memory and writes it all back.
 * A record is found by option identifier, file manipulation name and action name only, so the
 * option version is data stored on the record and is not part of its key. Where no stored record
 * matches, lookups return a new, unsaved default record instead of null.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using JetBrains.Annotations;

    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
    using BelneVel.AtomsServices.Interfaces.FileManipulation;
    using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
    using BelneVel.AtomsServices.OptionHandling.Contracts;
    using BelneVel.CoreUtil.ExtensionMethods;

    using PropertiesNodeAccessor = BelneVel.AtomsServices.Interfaces.FileHistoryManager.PropertiesNodeAccessor;
    using XmlObjectToStringSerializer = BelneVel.AtomsServices.Interfaces.FileHistoryManager.XmlObjectToStringSerializer;

    /// <summary>
    /// Keeps no state of its own, so the device controller passed to each call is the only place
    /// the records are kept.
    /// </summary>
    public class FileManipulationHistoryManager : IFileManipulationHistoryManager, IFileManipulationHistoryReader
    {
        /// <summary>
        /// Returns an empty list when the node is missing or has no properties; otherwise it
        /// deserializes the list from the property named like the node.
        /// </summary>
        public ICollection<FileManipulationHistory> GetFileManipulationHistories([NotNull] IDeviceController deviceController)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }

            var propertiesNode = PropertiesNodeAccessor.GetNode(deviceController.PropertiesRoot, OptionHandlingConstants.FileManipulationHistoriesNodeName);
            if (propertiesNode == null || propertiesNode.Properties.Count < 1)
            {
                return new List<FileManipulationHistory>();
            }

            var savedHistory = propertiesNode.Properties[OptionHandlingConstants.FileManipulationHistoriesNodeName].Value.ToString();
            return XmlObjectToStringSerializer.DeserializeToObject<List<FileManipulationHistory>>(savedHistory);
        }

        /// <summary>
        /// Loads the full list and then applies the filter; ToList runs the filter at once, so the
        /// caller gets a finished list.
        /// </summary>
        public ICollection<FileManipulationHistory> GetFileManipulationHistories([NotNull] IDeviceController deviceController, IFilter<FileManipulationHistory> filter)
        {
            var fileManipulationHistories = GetFileManipulationHistories(deviceController);
            return filter.Execute(fileManipulationHistories).ToList();
        }

        /// <summary>
        /// Never returns a saved-or-null choice to the caller: a miss gives a default record, and
        /// that record is not written to the device.
        /// </summary>
        public FileManipulationHistory GetFileManipulationHistory([NotNull] IDeviceController deviceController, string optionIdentifier, [NotNull] Version optionVersion, FileManipulationAction action)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }

            if (optionVersion == null)
            {
                throw new ArgumentNullException("optionVersion");
            }

            var fileManipulationHistories = GetFileManipulationHistories(deviceController);
            // The null test covers a deserializer that yields null for the stored text, as well as
            // an empty list.
            if (fileManipulationHistories == null || !fileManipulationHistories.Any())
            {
                return this.CreateDefaultHistory(optionIdentifier, optionVersion, action);
            }

            // The version is not used for the match, so a record saved under an older option
            // version is still returned here.
            var fileManipulationHistory = GetFileManipulationHistory(fileManipulationHistories, optionIdentifier, action.FileManipulation.Name, action.Name);
            if (fileManipulationHistory == null)
            {
                fileManipulationHistory = this.CreateDefaultHistory(optionIdentifier, optionVersion, action);
            }

            return fileManipulationHistory;
        }

        /// <summary>
        /// Rebuilds a FileManipulationAction that carries only the stored manipulation and action
        /// names, since the full overload needs no more than those names to find the record.
        /// </summary>
        public void SaveFileManipulationHistory(IDeviceController deviceController, FileManipulationHistory fileManipulationHistory, Version optionVersion)
        {
            this.SaveFileManipulationHistory(deviceController, fileManipulationHistory.OptionIdentifier, optionVersion, new FileManipulationAction(new FileManipulation { Name = fileManipulationHistory.FileManipulationName }) { Name = fileManipulationHistory.ActionName }, fileManipulationHistory.FileDependentChanges);
        }

        /// <summary>
        /// Read-modify-write: a second caller that loaded the list before this save and then saves
        /// its own copy would write over this change, because the whole list is stored each time.
        /// </summary>
        public void SaveFileManipulationHistory([NotNull] IDeviceController deviceController, string optionIdentifier, [NotNull] Version optionVersion, [NotNull] FileManipulationAction fileManipulationAction, IList<TargetFileChanges> fileDependentChanges)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }

            if (optionVersion == null)
            {
                throw new ArgumentNullException("optionVersion");
            }

            if (fileManipulationAction == null)
            {
                throw new ArgumentNullException("fileManipulationAction");
            }

            var fileManipulationHistories = GetFileManipulationHistories(deviceController).ToList();
            var fileManipulationHistory = GetFileManipulationHistory(fileManipulationHistories, optionIdentifier, fileManipulationAction.FileManipulation.Name, fileManipulationAction.Name);
            if (fileManipulationHistory == null)
            {
                // A new record is added only when no record has the same identifier, manipulation
                // name and action name, so there is at most one record per key from this path.
                fileManipulationHistory = new FileManipulationHistory
                {
                    OptionIdentifier = optionIdentifier,
                    OptionVersion = optionVersion.NormalizeVersion().ToString(),
                    FileManipulationName = fileManipulationAction.FileManipulation.Name,
                    ActionName = fileManipulationAction.Name
                };
                fileManipulationHistories.Add(fileManipulationHistory);
            }
            else
            {
                // An existing record takes the new normalized version, so saving under version 2
                // replaces the record kept for version 1 rather than adding a second one.
                fileManipulationHistory.OptionVersion = optionVersion.NormalizeVersion().ToString();
            }

            // The old changes are cleared before the new ones are added, so the record ends up
            // holding exactly fileDependentChanges, not a merge.
            fileManipulationHistory.FileDependentChanges.Clear();
            fileManipulationHistory.FileDependentChanges.AddRange(fileDependentChanges);

            SaveFileManipulationHistories(deviceController, fileManipulationHistories);
        }

        /// <summary>
        /// The stored version text is parsed with new Version, which throws for text such as an
        /// empty string or "abc".
        /// </summary>
        public void RemoveFileManipulationHistory(IDeviceController deviceController, FileManipulationHistory fileManipulationHistory)
        {
            var optionVersion = new Version(fileManipulationHistory.OptionVersion);
            this.RemoveFileManipulationHistory(deviceController, fileManipulationHistory.OptionIdentifier, optionVersion, fileManipulationHistory.FileManipulationName, fileManipulationHistory.ActionName);
        }

        /// <summary>
        /// optionVersion is checked for null but takes no part in the match; a missing record makes
        /// this a no-op with nothing written.
        /// </summary>
        public void RemoveFileManipulationHistory([NotNull] IDeviceController deviceController, string optionIdentifier, [NotNull] Version optionVersion, string fileManipulationName, string actionName)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }

            if (optionVersion == null)
            {
                throw new ArgumentNullException("optionVersion");
            }

            var fileManipulationHistories = GetFileManipulationHistories(deviceController).ToList();
            var fileManipulationHistory = GetFileManipulationHistory(fileManipulationHistories, optionIdentifier, fileManipulationName, actionName);
            if (fileManipulationHistory == null)
            {
                return;
            }

            fileManipulationHistories.Remove(fileManipulationHistory);
            SaveFileManipulationHistories(deviceController, fileManipulationHistories);
        }

        /// <summary>
        /// GetNodeWithCreation makes the node when it is absent, and the list goes under the same
        /// property name that the reader looks up.
        /// </summary>
        public void SaveFileManipulationHistories(IDeviceController deviceController, List<FileManipulationHistory> fileManipulationHistories)
        {
            var propertiesNode = PropertiesNodeAccessor.GetNodeWithCreation(deviceController.PropertiesRoot, OptionHandlingConstants.FileManipulationHistoriesNodeName);
            propertiesNode.CreateProperty(OptionHandlingConstants.FileManipulationHistoriesNodeName, XmlObjectToStringSerializer.SerializeObject(fileManipulationHistories));
        }

        /// <summary>
        /// The version is written with ToString as given, without the NormalizeVersion step used
        /// when saving.
        /// </summary>
        public FileManipulationHistory CreateDefaultHistory(string optionIdentifier, Version optionVersion, FileManipulationAction action)
        {
            return new FileManipulationHistory
            {
                ActionName = action.Name,
                FileManipulationName = action.FileManipulation.Name,
                OptionIdentifier = optionIdentifier,
                OptionVersion = optionVersion.ToString()
            };
        }

        /// <summary>
        /// Uses case-sensitive string equality on all three names; with duplicates the first match
        /// wins, and no match gives null.
        /// </summary>
        public FileManipulationHistory GetFileManipulationHistory(IEnumerable<FileManipulationHistory> fileManipulationHistories, string optionIdentifier, string fileManipulationName, string actionName)
        {
            return fileManipulationHistories.FirstOrDefault(
                x => x.OptionIdentifier == optionIdentifier
                     && x.FileManipulationName == fileManipulationName
                     && x.ActionName == actionName);
        }
    }
}
