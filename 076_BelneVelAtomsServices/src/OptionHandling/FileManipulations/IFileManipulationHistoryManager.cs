using System;
using System.Collections.Generic;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations
{
    /// <summary>
    /// interface for IFileManipulationHistoryManager
    /// </summary>
    public interface IFileManipulationHistoryManager : IFileManipulationHistoryReader
    {
        /// <summary>
        /// Stores a history file.
        /// </summary>
        /// <param name="deviceController">The current device.</param>
        /// <param name="fileManipulationHistory">the file manipulation history to save</param>
        /// <param name="optionVersion">the option version which was used</param>
        void SaveFileManipulationHistory(IDeviceController deviceController,
            FileManipulationHistory fileManipulationHistory, Version optionVersion);

        /// <summary>
        /// Stores a history file.
        /// </summary>
        /// <param name="deviceController">The current device.</param>
        /// <param name="optionIdentifier">identifier of the file manipulation</param>
        /// <param name="optionVersion">version of the file manipulation</param>
        /// <param name="fileManipulationAction">file manipulation action name</param>
        /// <param name="fileDependentChanges">all file manipulation action dependent changes</param>
        void SaveFileManipulationHistory([NotNull] IDeviceController deviceController,
            string optionIdentifier, [NotNull] Version optionVersion,
            [NotNull]FileManipulationAction fileManipulationAction,
            IList<TargetFileChanges> fileDependentChanges);

        /// <summary>
        /// Removes a history file.
        /// </summary>
        /// <param name="deviceController">The current device.</param>
        /// <param name="fileManipulationHistory">the file manipulation history to save</param>
        void RemoveFileManipulationHistory(IDeviceController deviceController,
            FileManipulationHistory fileManipulationHistory);

        /// <summary>
        /// <see cref="RemoveFileManipulationHistory(IDeviceController,FileManipulationHistory)"/> overload
        /// </summary>
        /// <param name="deviceController">device controller</param>
        /// <param name="optionIdentifier">option identifier</param>
        /// <param name="optionVersion">option version</param>
        /// <param name="fileManipulationName">file manipulation name</param>
        /// <param name="actionName">action name</param>
        void RemoveFileManipulationHistory([NotNull] IDeviceController deviceController, string optionIdentifier,
            [NotNull] Version optionVersion, string fileManipulationName, string actionName);

        /// <summary>
        /// Stores a list of available file manipulation histories to the device controller <see cref="ObjectStore"/>.
        /// </summary>
        /// <param name="deviceController">The device controller where the xml is stored in it's object store.</param>
        /// <param name="fileManipulationHistories">The list of histories to store.</param>
        void SaveFileManipulationHistories(IDeviceController deviceController,
            List<FileManipulationHistory> fileManipulationHistories);

        /// <summary>
        /// Gets the file manipulation history for a specific file manipulation action.
        /// </summary>
        /// <param name="fileManipulationHistories">All possible file manipulation histories.</param>
        /// <param name="optionIdentifier">The identifier</param>
        /// <param name="fileManipulationName">The name of the file manipulation.</param>
        /// <param name="actionName">The name of the action inside the file manipulation.</param>
        /// <returns>The history should exist otherwise null is returned.</returns>
        FileManipulationHistory GetFileManipulationHistory(
            IEnumerable<FileManipulationHistory> fileManipulationHistories, string optionIdentifier,
            string fileManipulationName, string actionName);

        /// <summary>
        /// Creates a default file manipulation history object with the same option version.
        /// </summary>
        /// <param name="optionIdentifier">The option identifier.</param>
        /// <param name="optionVersion">The option version.</param>
        /// <param name="action">The old file manipulation action.</param>
        /// <returns>The default history.</returns>
        FileManipulationHistory CreateDefaultHistory(string optionIdentifier, Version optionVersion,
            FileManipulationAction action);
    }
}
