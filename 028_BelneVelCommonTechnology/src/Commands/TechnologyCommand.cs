using System;
using System.Collections.Generic;

using BelneVel.Common.Technology.Commands.Contracts;

using JetBrains.Annotations;

namespace BelneVel.Common.Technology.Commands
{
    /// <summary>
    /// Represents a technology command.
    /// </summary>
    public abstract class TechnologyCommand : ITechnologyCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TechnologyCommand"/> class.
        /// </summary>
        /// <param name="codeGenerationBehaviour">
        /// A specific behaviour for command parameter validation and code generation.
        /// </param>
        protected TechnologyCommand([NotNull] ICodeGenerationBehaviour codeGenerationBehaviour)
        {
            // The behaviour is required because both generation and validation are always
            // delegated to it.
            CodeGeneration = codeGenerationBehaviour ?? throw new ArgumentNullException(nameof(codeGenerationBehaviour));
        }

        /// <summary>
        /// Gets the default properties of the command.
        /// </summary>
        public ICommandParameters Parameters => new CommandParameters(CodeGeneration.Parameters);

        /// <summary>
        /// Gets the command behaviour regarding validation and code generation.
        /// </summary>
        protected ICodeGenerationBehaviour CodeGeneration { get; }

        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Gets the technology name of the command.
        /// </summary>
        public abstract string TechnologyName { get; }

        /// <summary>
        /// Generates the code for the commmand from the given parameters.
        /// </summary>
        /// <param name="parameters">
        /// The command parameters used to generate code.
        /// </param>
        /// <returns>
        /// The result of generating code.
        /// </returns>
        public virtual ICodeGeneratorResult GenerateCode(IEnumerable<ICommandParameter> parameters)
        {
            // Subclasses that override this still own the choice of whether to call the behaviour.
            return CodeGeneration.GenerateCode(parameters);
        }

        /// <summary>
        /// Validates the command parameters for completeness.
        /// </summary>
        /// <param name="parameters">
        /// The command parameters.
        /// </param>
        /// <returns>
        /// Collection of <see cref="IParameterValidationError"/>s with information what
        /// parameters are missing. Empty collection if all parameter are there.
        /// </returns>
        public virtual IEnumerable<IParameterValidationError> ValidateParameters(IEnumerable<ICommandParameter> parameters)
        {
            return CodeGeneration.ValidateParameters(parameters);
        }
    }
}
