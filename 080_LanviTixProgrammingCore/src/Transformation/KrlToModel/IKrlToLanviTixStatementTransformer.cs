using BelneVel.Krl2.Contracts;
using System.Collections.Generic;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Transformation.KrlToModel;

/// <summary>
/// Interface that describes the behavior of a KRL to LanviTix statement transformer.
/// </summary>
public interface IKrlToLanviTixStatementTransformer
{
    /// <summary>
    /// Gets the priority
    /// </summary>
    int Priority { get; }
    /// <summary>
    /// Reports how many KRL statements this transformer would consume from the prepared context,
    /// starting at its primary statement; the result decides whether it takes part and how many
    /// statements it covers.
    /// </summary>
    int GetStatementTransformationCount(ITransformationPreparationContext context);
    /// <summary>
    /// Transforms the given <paramref name="context"/>.
    /// </summary>
    void Transform(IKrlToLanviTixTransformationContext context);
}

/// <summary>
/// Interface that describes the behavior of a KRL to LanviTix statement transformation context.
/// </summary>
public interface IKrlToLanviTixTransformationContext : ISharedTransformationContext
{
    /// <summary>
    /// Gets the added statements that are currently added.
    /// </summary>
    IReadOnlyList<IStatement> AddedStatements { get; }

    /// <summary>
    /// Gets the <see cref="IKrlDataAccess"/>.
    /// </summary>
    IKrlDataAccess KrlDataAccess { get; }

    /// <summary>
    /// Adds a new LanviTix statement.
    /// </summary>
    T AddStatement<T>() where T : IStatement;

    /// <summary>
    /// Adds a new LanviTix statement with the given <see cref="LineSpan"/>.
    /// </summary>
    T AddStatement<T>(LineSpan lineSpan) where T : IStatement;

    /// <summary>
    /// Gets the last KRL statement.
    /// </summary>
    IKrlStatement GetLastStatement();

    /// <summary>
    /// Gets the primary KRL statement that is currently transformed.
    /// </summary>
    IKrlStatement GetPrimaryStatement();

    /// <summary>
    /// Gets all remaining KRL statements that should be transformed.
    /// </summary>
    IEnumerable<IKrlStatement> GetRemainingStatements();

    /// <summary>
    /// Transforms the given KRL statements to the provided scope.
    /// </summary>
    /// <exception cref="ProgramCoreException">If an error has occurred during transformation.</exception>
    void Transform(IEnumerable<IKrlStatement> statements, IStatementScope scope);
}
