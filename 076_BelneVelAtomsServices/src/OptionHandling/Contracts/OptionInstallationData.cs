using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    /// <summary>
    /// Contains all information necessary for an option installation, such as record:
    /// The option which is directly installed, if it is an integrated update the catalog option, if there exists an update the
    /// update option, list of modified files, if installation is intended to be integrated or directly, the instruction origin type etc.
    /// </summary>
    public class OptionInstallationData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OptionInstallationData"/> class.
        /// </summary>
        /// <param name="option">
        /// The option to be installed.
        /// </param>
        /// <param name="catalogOption">
        /// The catalog option.
        /// </param>
        /// <param name="existingUpdateOption">
        /// The existing update option.
        /// </param>
        /// <param name="addProjectModifiedFiles">
        /// The add project modified files.
        /// </param>
        /// <param name="deleteProjectModifiedFiles">
        /// The project modified delete files.
        /// </param>
        /// <param name="isInstallIntegrated">
        /// A value indicating whether it is planed to install integrated or direct.
        /// </param>
        /// <param name="instructionOriginType">
        /// The instruction origin type.
        /// </param>
        /// <param name="instructionOperationType">
        /// The instruction operation type.
        /// </param>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <param name="additionalInformation">
        /// The additional information.
        /// </param>
        /// <param name="errors">
        /// The errors.
        /// </param>
        public OptionInstallationData(
            IOptionDescription option,
            IOptionDescription catalogOption,
            IOptionDescription existingUpdateOption,
            IEnumerable<ModifiedFile> addProjectModifiedFiles,
            IEnumerable<ModifiedFile> deleteProjectModifiedFiles,
            bool isInstallIntegrated,
            InstructionOriginType instructionOriginType,
            InstructionOperationType instructionOperationType,
            string message,
            string additionalInformation,
            IEnumerable<OptionError> errors)
        {
            // Errors are copied into a new list, so later changes to the passed sequence do not
            // affect this object; a null errors argument throws here.
            this.Errors = errors.ToList();
            this.InstructionOriginType = instructionOriginType;
            this.InstructionOperationType = instructionOperationType;
            this.CatalogOption = catalogOption;
            this.Message = message;
            this.AdditionalInformation = additionalInformation;
            this.ExistingUpdateOption = existingUpdateOption;
            this.Option = option;
            this.AddProjectModifiedFiles = addProjectModifiedFiles;
            this.DeleteProjectModifiedFiles = deleteProjectModifiedFiles;
            this.IsInstallIntegrated = isInstallIntegrated;

            // Controller file lists start empty and are filled after construction, while the
            // project file lists come from the caller and are kept as given.
            this.AddKrcModifiedFiles = new List<ModifiedFile>();
            this.DeleteKrcModifiedFiles = new List<ModifiedFile>();
        }

        /// <summary>
        /// Gets the existing update option.
        /// </summary>
        public IOptionDescription ExistingUpdateOption { get; private set; }

        /// <summary>
        /// Gets the modified files created by add instructions and are relevant for the project itself.
        /// </summary>
        public IEnumerable<ModifiedFile> AddProjectModifiedFiles { get; private set; }

        /// <summary>
        /// Gets the modified files created by delete instructions and are relevant for the project itself.
        /// </summary>
        public IEnumerable<ModifiedFile> DeleteProjectModifiedFiles { get; private set; }

        /// <summary>
        /// Gets the modified files created by add instructions and are relevant for the robot controller.
        /// </summary>
        public IList<ModifiedFile> AddKrcModifiedFiles { get; private set; }

        /// <summary>
        /// Gets the modified files created by delete instructions and are relevant for the robot controller.
        /// </summary>
        public IList<ModifiedFile> DeleteKrcModifiedFiles { get; private set; }

        /// <summary>
        /// Gets a value indicating whether it is planed to install integrated or direct.
        /// </summary>
        public bool IsInstallIntegrated { get; private set; }

        /// <summary>
        /// Gets the all modified files.
        /// </summary>
        public IEnumerable<ModifiedFile> AllModifiedFiles => this.AddProjectModifiedFiles
                                                                 .Union(this.DeleteProjectModifiedFiles)
                                                                 .Union(this.AddKrcModifiedFiles)
                                                                 .Union(this.DeleteKrcModifiedFiles);

        /// <summary>
        /// Gets the instruction operation type.
        /// </summary>
        public InstructionOperationType InstructionOperationType { get; private set; }

        /// <summary>
        /// Gets the catalog option.
        /// </summary>
        public IOptionDescription CatalogOption { get; private set; }

        /// <summary>
        /// Gets the option.
        /// </summary>
        public IOptionDescription Option { get; private set; }

        /// <summary>
        /// Gets the option identifier.
        /// </summary>
        public string OptionIdentifier => this.Option.Identifier;

        /// <summary>
        /// Gets the option version.
        /// </summary>
        public Version OptionVersion => Option.MinVersion.NormalizeVersion();

        /// <summary>
        /// Gets the errors.
        /// </summary>
        public List<OptionError> Errors { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the option has errors.
        /// </summary>
        public bool HasErrors => this.Errors.Any();

        /// <summary>
        /// Gets the instruction origin type.
        /// </summary>
        public InstructionOriginType InstructionOriginType { get; private set; }

        /// <summary>
        /// The message.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// AdditionalInformation gives a additional information if you double-click on an option instruction.
        /// </summary>
        public string AdditionalInformation { get; private set; }
    }
}
