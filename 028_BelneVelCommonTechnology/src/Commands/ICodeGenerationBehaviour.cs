/*
 * Has the same GenerateCode and ValidateParameters pair as ITechnologyCommand, but the parameter
 * descriptions come as a plain modifiable collection.
 */
using System.Collections.Generic;
using BelneVel.Common.Technology.Commands.Contracts;

namespace BelneVel.Common.Technology.Commands
{
    public interface ICodeGenerationBehaviour
    {
        ICollection<ICommandParameterDescription> Parameters { get; }

        ICodeGeneratorResult GenerateCode(IEnumerable<ICommandParameter> parameters);

        IEnumerable<IParameterValidationError> ValidateParameters(
            IEnumerable<ICommandParameter> parameters);
    }
}
