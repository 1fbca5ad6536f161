using System.Collections.Generic;

namespace BelneVel.Krl.Interfaces
{
    /// <summary>
    /// This interface, defines a statement container. So all constructs, that can contain 
    /// statements (e.g. loop structures,...) should implement this interface
    /// </summary>
    public interface IStatementContainer : IStatementHolder
    {
        List<Statement> Statements { get; }
        Statement AddStatement(Statement statement);
    }
}
