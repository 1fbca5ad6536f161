using System.Collections.Generic;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Represents an interface to provide statement group instances.
    /// </summary>
    public interface IStatementGroupProvider
    {
        /// <summary>
        /// Gets provided instances implementing the interface <see cref="IStatementGroup"/>.
        /// </summary>
        /// <returns>Enumerable of <see cref="IStatementGroup"/> implementations.</returns>
        IEnumerable<IStatementGroup> GetGroups();
    }
}
