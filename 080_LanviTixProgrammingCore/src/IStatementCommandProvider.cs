using System.Collections.Generic;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Represents an interface to provide statement command instances.
    /// </summary>
    public interface IStatementCommandProvider
    {
        /// <summary>
        /// Gets provided commands implementing the interface <see cref="IStatementCommand"/>, that describe
        /// the adding of statements to a program.
        /// </summary>
        /// <returns>Enumerable of <see cref="IStatementCommand"/> implementations.</returns>
        IEnumerable<IStatementCommand> GetCommands();
    }
}
