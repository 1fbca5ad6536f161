using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    [DebuggerDisplay("{Option}")]
    public class OptionInstruction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OptionInstruction"/> class.
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <param name="additionalInformation">
        /// Additional information for the option instruction - will be used to provide a detail view for each instruction.
        /// </param>
        /// <param name="option">
        /// The option description.
        /// </param>
        /// <param name="instructionOriginType">
        /// The instruction origin type.
        /// </param>
        /// <param name="instructionOperationType">
        /// The instruction operation type.
        /// </param>
        /// <param name="existingUpdateOption">
        /// The existing update option to the option description - needed to determine the installed option state.
        /// </param>
        public OptionInstruction(string message, string additionalInformation, IOptionDescription option, InstructionOriginType instructionOriginType, InstructionOperationType instructionOperationType, IOptionDescription existingUpdateOption = null)
        {
            this.Message = message;
            this.AdditionalInformation = additionalInformation;
            this.Option = option;
            this.InstructionOriginType = instructionOriginType;
            this.InstructionOperationType = instructionOperationType;
            this.ExistingUpdateOption = existingUpdateOption;

            // Starts with an empty error list; since Errors has a public setter, assigning null
            // makes HasErrors throw.
            this.Errors = new List<OptionError>();
        }

        /// <summary>
        /// Gets or sets the additional information.
        /// </summary>
        public string AdditionalInformation { get; set; }

        /// <summary>
        /// Specifies the dependency level of the option instruction for required/suggested options.
        /// </summary>
        public double DependencyLevel { get; set; }

        /// <summary>
        /// Gets or sets the error list.
        /// </summary>
        public List<OptionError> Errors { get; set; }

        /// <summary>
        /// Gets the existing update option.
        /// </summary>
        public IOptionDescription ExistingUpdateOption { get; private set; }

        /// <summary>
        /// Gets a value indicating whether current option has errors.
        /// </summary>
        public bool HasErrors => this.Errors.Any();

        /// <summary>
        /// Gets the instruction operation type.
        /// </summary>
        public InstructionOperationType InstructionOperationType { get; private set; }

        /// <summary>
        /// Gets the instruction origin type.
        /// </summary>
        public InstructionOriginType InstructionOriginType { get; internal set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        public string Message { get; set; }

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
    }
}
