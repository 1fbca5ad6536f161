using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.DataModel;
using System.Collections.Generic;
using LanviTix.ProgrammingCore.Programs;

namespace LanviTix.ProgrammingCore.Transformation;

/// <summary>
/// Interface that describes the behavior of a data access.
/// </summary>
public interface IKrlDataAccess
{
    /// <summary>
    /// Gets all available declarations of the current program.
    /// </summary>
    IList<IKrlDeclaration> AllDeclarations { get; }

    /// <summary>
    /// Gets a declaration at the data object graph with the given <paramref name="name"/>.
    /// </summary>
    T? GetDeclaration<T>(string name) where T : IIdentifierDeclaration;

    /// <summary>
    /// Gets a KRL program POS object with the given <paramref name="name"/>.
    /// </summary>
    IKrlE6Pos GetKrlPoint(string name);

    /// <summary>
    /// Gets the associated <see cref="IStatementDataStore"/>.
    /// </summary>
    IStatementDataStore GetDataStore(string id);

    /// <summary>
    /// Indicates whether data is PUBLIC or not.
    /// </summary>
    bool IsDataPublic();

    /// <summary>
    /// Gets all declarations as KRL source.
    /// </summary>
    string ToKrl();
}
