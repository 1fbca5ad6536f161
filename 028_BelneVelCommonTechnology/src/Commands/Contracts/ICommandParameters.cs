/*
 * A read-only collection of parameter descriptions that can also produce a set of default
 * parameters and a set of command parameters.
 */
using System.Collections.Generic;

namespace BelneVel.Common.Technology.Commands.Contracts
{
    public interface ICommandParameters : IReadOnlyCollection<ICommandParameterDescription>
    {
        ICollection<ICommandParameter> GetDefaultParameters();
        ICollection<ICommandParameter> GetCommandParameters();
    }
}
