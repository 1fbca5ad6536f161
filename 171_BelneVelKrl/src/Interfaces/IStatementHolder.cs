/*
 * Source of statements, exposed as an enumeration rather than a list.
 */
using System.Collections.Generic;

namespace BelneVel.Krl.Interfaces
{
    public interface IStatementHolder
    {
        IEnumerable<Statement> GetStatements();
    }
}
