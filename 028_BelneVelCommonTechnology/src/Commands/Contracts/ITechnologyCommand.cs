/*
 * A named command of a technology that exposes its parameter descriptions, validates a parameter
 * sequence into errors and generates code from one.
 */
using System.Collections.Generic;

namespace BelneVel.Common.Technology.Commands.Contracts
{
    public interface ITechnologyCommand
    {
        string Name { get; }
        string TechnologyName { get; }
        ICommandParameters Parameters { get; }

        ICodeGeneratorResult GenerateCode(IEnumerable<ICommandParameter> parameters);

        IEnumerable<IParameterValidationError> ValidateParameters(
            IEnumerable<ICommandParameter> parameters);
    }
}
