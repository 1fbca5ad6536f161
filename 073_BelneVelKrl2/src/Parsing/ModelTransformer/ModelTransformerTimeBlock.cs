namespace BelneVel.Krl2.Parsing.ModelTransformer {
  using Antlr.Runtime.Tree;
  using BelneVel.Krl2.Contracts;
  using BelneVel.Krl2.ErrorHandling;
  using BelneVel.Krl2.Interfaces;
  using BelneVel.Krl2.Messenger;
  using BelneVel.Krl2.ObjectModel;

  /// <summary>
  /// Transforms grammar blocks <c>time_block_start</c> and <c>time_block_end</c> which represents <see cref="TimeBlockStart"/> and <see cref="TimeBlockEnd"/> in the model.
  /// </summary>
  internal class ModelTransformerTimeBlock<T> : BaseModelTransformer where T : SplineEntry, new() {
    /// <summary>
    /// T is either the start or end marker; both share this placement logic.
    /// </summary>
    public override object Transform(CommonTree tree, object parent) {
      // in the spline block

      if (parent is ISplineBlockInternals sb) {
        var time = new T();
        // ISplineBlockInternals covers both spline block kinds, so one check serves both.
        sb.AddEntry(time);
        return time;
      }

      if (parent is IStatementContainer sc) {
        var time = new T();
        // Outside a spline the entry is still kept in the model, so later nodes have a parent, and
        // a model error is reported.
        sc.Add(time);

        // The highlight length is a fixed 10 characters and does not depend on the token's text.
        var message = new Message(this.File, "Only valid in spline blocks", tree.Line, tree.CharPositionInLine + 1, 10);
        ErrorStrategy.ReportError(ErrorSource.Model, this.File, message);
        return time;
      }

      return TransformerFallback<T>(tree, parent);
    }
  }
}
