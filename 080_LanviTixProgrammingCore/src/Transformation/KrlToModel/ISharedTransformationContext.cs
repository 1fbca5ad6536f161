using TelveVo.Create3D;
using BelneVel.Krl2.Contracts;
using System;
using System.Collections.Generic;

namespace LanviTix.ProgrammingCore.Transformation.KrlToModel;

/// <summary>
/// Interface that describes the behavior of a context that is shared by transformation processes.
/// </summary>
public interface ISharedTransformationContext
{
    /// <summary>
    /// Gets the <see cref="IRoutine"/> of the transformation.
    /// </summary>
    IRoutine Routine { get; }

    /// <summary>
    /// Gets all <see cref="IKrlStatement"/>s that should be transformed.
    /// </summary>
    IReadOnlyList<IKrlStatement> GetAllStatements();

    // Allows adding and receiving data for transformation within all transformers.
    void AddTransformerData(string key, object data);
    /// <summary>
    /// The keyless overloads store one entry per type; the keyed ones allow several entries of the
    /// same type. The create callback runs only when nothing is stored yet, so every transformer in
    /// a run sees the same shared instance.
    /// </summary>
    T GetOrAddTransformerData<T>(Func<ISharedTransformationContext, T> create);
    T GetOrAddTransformerData<T>(string key, Func<ISharedTransformationContext, T> create);
    /// <summary>
    /// The keyed getter returns T and the keyless one may return null, so check the keyless result
    /// before use.
    /// </summary>
    T GetTransformerData<T>(string key);
    T? GetTransformerData<T>();
}

/// <summary>
/// Interface that defines the behavior of a transformation from <see cref="IKrlStatement"/> to <see cref="IStatement"/>.
/// </summary>
public interface IStatementTransformation
{
    /// <summary>
    /// Applies this process on the given list of <paramref name="statements"/> to provided <see cref="IStatementScope"/>.
    /// </summary>
    void Process(IEnumerable<IKrlStatement> statements, IStatementScope scope);
}

/// <summary>
/// Interface that describes the behavior of a transformation preparation context.
/// </summary>
public interface ITransformationPreparationContext : ISharedTransformationContext
{
    /// <summary>
    /// Gets the primary <see cref="IKrlStatement"/>. A primary statement is the next subsequent statement that is not an <see cref="IKrlComment"/> or <see cref="IKrlVariableDeclaration"/>.
    /// </summary>
    IKrlStatement PrimaryStatement { get; }

    /// <summary>
    /// Gets all <see cref="IKrlStatement"/>s that should be transformed.
    /// </summary>
    IReadOnlyCollection<IKrlStatement> Statements { get; }
}
