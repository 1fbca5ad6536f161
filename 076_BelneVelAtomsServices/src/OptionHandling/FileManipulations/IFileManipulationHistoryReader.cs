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
    /// Interface for file manipulation history reader.
    /// </summary>
    public interface IFileManipulationHistoryReader
    {
        /// <summary>
        /// Returns the available file manipulation histories from the device controller <see cref="ObjectStore"/>.
        /// </summary>
        /// <param name="deviceController">The device controller, where the file manipulation history is stored in it's <see cref="ObjectStore"/>.</param>
        /// <returns>A list of all history nodes in the object store object.</returns>
        ICollection<FileManipulationHistory> GetFileManipulationHistories([NotNull] IDeviceController deviceController);

        /// <summary>
        /// Returns the available file manipulation histories from the device controller <see cref="ObjectStore"/>.
        /// </summary>
        /// <param name="deviceController">The device controller, where the file manipulation history is stored in it's <see cref="ObjectStore"/>.</param>
        /// <param name="filter">A <see cref="IFilter{FileManipulationHistory}"/> for filtering possible returns</param>
        /// <returns>A list of all history nodes in the object store object.</returns>
        ICollection<FileManipulationHistory> GetFileManipulationHistories([NotNull] IDeviceController deviceController,
            IFilter<FileManipulationHistory> filter);

        /// <summary>
        /// Returns the file manipulation history from the device controller <see cref="ObjectStore"/>.
        /// </summary>
        /// <param name="deviceController">The device controller, where the file manipulation history is stored in it's <see cref="ObjectStore"/>.</param>
        /// <param name="optionIdentifier">The option identifier.</param>
        /// <param name="optionVersion">The option version.</param>
        /// <param name="action">The file manipulation action.</param>
        /// <returns>The file manipulation history.</returns>
        FileManipulationHistory GetFileManipulationHistory([NotNull] IDeviceController deviceController,
            string optionIdentifier, [NotNull] Version optionVersion, FileManipulationAction action);
    }
}
