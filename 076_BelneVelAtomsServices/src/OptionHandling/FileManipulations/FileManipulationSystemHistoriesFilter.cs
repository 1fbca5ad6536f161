using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations
{
    /// <summary>
    /// Filter for file manipulation histories that should be saved in the technology folder
    /// </summary>
    public class FileManipulationSystemHistoriesFilter : IFilter<FileManipulationHistory>
    {
        /// <summary>
        /// Device controller.
        /// </summary>
        private readonly IDeviceController deviceController;

        /// <summary>
        /// Option identifier.
        /// </summary>
        private readonly string optionIdentifier;

        /// <summary>
        /// Option version.
        /// </summary>
        private readonly string optionVersion;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileManipulationSystemHistoriesFilter"/> class.
        /// </summary>
        /// <param name="deviceController">
        /// The device controller.
        /// </param>
        /// <param name="optionIdentifier">
        /// The option identifier.
        /// </param>
        /// <param name="optionVersion">
        /// The option version.
        /// </param>
        public FileManipulationSystemHistoriesFilter([NotNull] IDeviceController deviceController, [NotNull]  string optionIdentifier, [NotNull] string optionVersion)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            if (optionIdentifier == null)
            {
                throw new ArgumentNullException(nameof(optionIdentifier));
            }

            if (optionVersion == null)
            {
                throw new ArgumentNullException(nameof(optionVersion));
            }

            this.deviceController = deviceController;
            this.optionIdentifier = optionIdentifier;
            this.optionVersion = optionVersion;
        }

        /// <summary>
        /// Returns a filtered subset of the data.
        /// </summary>
        /// <param name="inputList">
        /// The input list.
        /// </param>
        /// <returns>
        /// Returns a filtered subset of the input list.
        /// </returns>
        public IEnumerable<FileManipulationHistory> Execute([NotNull] IEnumerable<FileManipulationHistory> inputList)
        {
            if (inputList == null)
            {
                throw new ArgumentNullException(nameof(inputList));
            }

            foreach (var fileManipulationHistory in inputList)
            {
                // Entries of other options are dropped here; only the exact option and version of
                // this filter pass.
                if (fileManipulationHistory.OptionIdentifier != this.optionIdentifier)
                {
                    continue;
                }

                // The identifier part is always true after the check above; only the version
                // comparison decides.
                if (fileManipulationHistory.OptionIdentifier == this.optionIdentifier &&
                    fileManipulationHistory.OptionVersion != this.optionVersion)
                {
                    continue;
                }

                // Entries that touch a file also listed as an external file on the device are left
                // out; the action parameter has its colons removed to match the stored path
                // format.
                if (this.deviceController.ExternalFiles.Any(file => fileManipulationHistory.FileDependentChanges
                                .Any(fileChange => fileChange.TargetFilePath == file.Manifest.ActionParameter.Replace(":", string.Empty))))
                {
                    continue;
                }

                yield return fileManipulationHistory;
            }
        }
    }
}
