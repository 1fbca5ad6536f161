using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Transformation.KrlToModel
{
  /// <summary>
  /// Transformation KRL-to-LanviTix context container for preparation
  /// </summary>
  /// <seealso cref="ITransformationPreparationContext" />
  internal class TransformationPreparationContext : TransformationContext, ITransformationPreparationContext
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="TransformationPreparationContext"/> class.
    /// </summary>
    /// <param name="transformer">The used transformer.</param>
    /// <param name="statements">A queue of statements to be transformed.</param>
    /// <param name="routine">The routine.</param>
    /// <exception cref="ArgumentNullException">
    /// transformer
    /// or
    /// statements
    /// </exception>
    public TransformationPreparationContext(IKrlToLanviTixStatementTransformer transformer,
      Queue<IKrlStatement> statements, IRoutine routine) :
      base(routine)
    {
      Transformer = transformer ?? throw new ArgumentNullException(nameof(transformer));
      // The queue is kept by reference, so later enqueues or dequeues by the caller change what
      // Statements and GetAllStatements return.
      Statements = statements ?? throw new ArgumentNullException(nameof(statements));
      // Peek throws InvalidOperationException on an empty queue, so at least one statement is
      // required; the first queued statement becomes the primary one.
      PrimaryStatement = statements.Peek();
      // Each preparation context starts with its own empty store, so data is not shared with other
      // contexts.
      TransformerData = new Dictionary<string, object>();
    }

    /// <summary>
    /// Gets all statements relevant for the transformation.
    /// </summary>
    public IReadOnlyCollection<IKrlStatement> Statements { get; }

    public IKrlStatement PrimaryStatement { get; }

    /// <summary>
    /// Gets or sets the number of statements that are transformed within one iteration.
    /// </summary>
    public int StatementCount { get; set; }

    public IKrlToLanviTixStatementTransformer Transformer { get; }

    /// <inheritdoc />
    public override IReadOnlyList<IKrlStatement> GetAllStatements()
    {
      // Returns a snapshot copy in queue order, so callers can index it and later queue changes do
      // not affect it.
      return new List<IKrlStatement>(Statements);
    }
    }
}
