/*
 * A named source that yields the commands it provides.
 */
using System.Collections.Generic;

namespace BelneVel.Common.Technology.Commands.Contracts
{
    public interface ITechnologyCommandProvider
    {
        string Name { get; }

        IEnumerable<ITechnologyCommand> GetCommands();
    }
}
