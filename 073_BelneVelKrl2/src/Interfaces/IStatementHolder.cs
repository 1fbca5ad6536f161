using System.Collections.Generic;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Interfaces
{
    /// <summary>
    /// An item holding statements.
    /// </summary>
    public interface IStatementHolder
    {
        /// <summary>
        /// Read-only enumeration of statements.
        /// </summary>
        IEnumerable<IKrlStatement> GetStatements();
    }
}
