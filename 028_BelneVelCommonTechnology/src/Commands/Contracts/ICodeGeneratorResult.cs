/*
 * Generated code text together with the variables that go with it, as a read-only collection.
 */
using System.Collections.Generic;

namespace BelneVel.Common.Technology.Commands.Contracts
{
    public interface ICodeGeneratorResult
    {
        string Code { get; }

        IReadOnlyCollection<IVariable> Variables { get; }
    }
}
