using System.Collections.Generic;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Programs;

/// <summary>
/// Interface that describes the behavior of a resolver that maps KRL lines to statements and routines.
/// </summary>
public interface ILineResolver
{
    /// <summary>
    /// Gets the <see cref="IStatement"/> at the given line.
    /// </summary>
    IStatement GetStatement(int line);

    /// <summary>
    /// Gets all <see cref="IStatement"/>s at the given line.
    /// </summary>
    IList<IStatement> GetStatements(int line);

    /// <summary>
    /// Gets the <see cref="IRoutine"/> at the given line.
    /// </summary>
    IRoutine GetRoutine(int line);
}
