using BelneVel.Krl2.DataModel;

namespace LanviTix.ProgrammingCore.Transformation;

/// <summary>
/// Interface that describes the behavior of the data model of a program.
/// </summary>
public interface IProgramData
{
    /// <summary>
    /// Gets the <see cref="IModuleVariables"/>.
    /// </summary>
    IModuleVariables ModuleVariables { get; }

    /// <summary>
    /// Gets the <see cref="IModuleVariables"/> for PUBLIC declarations.
    /// </summary>
    IModuleVariables GetModuleVariables(string hintPath);

    /// <summary>
    /// Gets the <see cref="IStatementDataStore"/> for the given name.
    /// </summary>
    IStatementDataStore GetDataStore(string id);

    /// <summary>
    /// Creates a new <see cref="IStatementDataStore"/>.
    /// </summary>
    IStatementDataStore CreateDataStore();

    /// <summary>
    /// Gets or creates the associated <see cref="IStatementDataStore"/>.
    /// </summary>
    IStatementDataStore GetOrCreateDataStore(string id);

    /// <summary>
    /// Removes the <see cref="IStatementDataStore"/> with the given id.
    /// </summary>
    void RemoveDataStore(string id);
}
