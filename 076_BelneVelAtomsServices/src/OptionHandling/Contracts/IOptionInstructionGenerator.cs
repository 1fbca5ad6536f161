using System.Collections.Generic;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    /// <summary>
    /// Interface for the option instruction generator
    /// </summary>
    public interface IOptionInstructionGenerator
    {
        /// <summary>
        /// Generates option adding instructions
        /// </summary>
        /// <param name="selectedOption">The option to add</param>
        /// <param name="existingOptions">The device's options</param>
        /// <param name="repositoryOptions">The repository's options</param>
        /// <param name="projectObjectStore">The currently opened project object store</param>
        /// <param name="deviceController">The active device controller</param>
        /// <param name="settings">Optional <see cref="OptionInstructionGeneratorSettings"/> for instruction generation</param>
        /// <returns>List of <see cref="OptionInstruction"/>s that are necessary to add the option</returns>
        IEnumerable<OptionInstruction> GenerateInstructionsForAddToProject(
            IOptionDescription selectedOption,
            IEnumerable<IOptionDescription> existingOptions,
            IEnumerable<IOptionDescription> repositoryOptions,
            IObjectStore projectObjectStore,
            IDeviceController deviceController,
            OptionInstructionGeneratorSettings settings
        );

        /// <summary>
        /// Generates option handling instructions for installation
        /// </summary>
        /// <param name="selectedOptions">An ordered list of options to install</param>
        /// <param name="existingOptions">The list of option already installed on the device controller</param>
        /// <param name="projectObjectStore">The currently opened project object store</param>
        /// <param name="deviceController">The device controller to install the options on</param>
        /// <param name="settings">Optional <see cref="OptionInstructionGeneratorSettings"/> for instruction generation</param>
        /// <returns>A ordered list of <see cref="OptionInstruction"/>s to realize the installation</returns>
        IEnumerable<OptionInstruction> GenerateInstructionsForInstallation(
            IList<IOptionDescription> selectedOptions,
            [NotNull] IEnumerable<IOptionDescription> existingOptions,
            IObjectStore projectObjectStore,
            IDeviceController deviceController,
            OptionInstructionGeneratorSettings settings
        );

        /// <summary>
        /// Generates option handling instructions for removing from project
        /// </summary>
        /// <param name="selectedOption">The option to remove from the project</param>
        /// <param name="deviceController">The device controller to install the option on</param>
        /// <param name="resolveRemoveDependentOptions">flag, if to resolve remove dependent options</param>
        /// <returns>A ordered list of <see cref="OptionInstruction"/>s to realize the installation</returns>
        IEnumerable<OptionInstruction> GenerateInstructionsToRemoveFromProject(
            IOptionDescription selectedOption,
            IDeviceController deviceController,
            bool resolveRemoveDependentOptions
        );

        /// <summary>
        /// Generates option handling instructions for uninstallation
        /// </summary>
        /// <param name="selectedOption">An ordered list of options to install</param>
        /// <param name="deviceController">The list of option already installed on the device controller</param>
        /// <returns>A ordered list of <see cref="OptionInstruction"/>s to realize the uninstallation</returns>
        IEnumerable<OptionInstruction> GenerateInstructionsForUninstallation(
            IOptionDescription selectedOption,
            IDeviceController deviceController
        );

        /// <summary>
        /// Generates option handling instructions for uninstallation
        /// </summary>
        /// <param name="selectedOptions">An ordered list of options to install</param>
        /// <param name="deviceController">The list of option already installed on the device controller</param>
        /// <param name="resolveRemoveDependentOptions">flag, if to resolve remove dependent options</param>
        /// <returns>A ordered list of <see cref="OptionInstruction"/>s to realize the uninstallation</returns>
        IEnumerable<OptionInstruction> GenerateInstructionsForUninstallation(
            IList<IOptionDescription> selectedOptions,
            IDeviceController deviceController,
            bool resolveRemoveDependentOptions
        );
    }
}
