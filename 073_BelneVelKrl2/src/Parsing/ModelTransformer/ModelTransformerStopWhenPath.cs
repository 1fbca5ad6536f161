namespace BelneVel.Krl2.Parsing.ModelTransformer {
  using Antlr.Runtime.Tree;
  using BelneVel.Krl2.Contracts;
  using BelneVel.Krl2.Interfaces;
  using BelneVel.Krl2.ObjectModel;

  /// <summary>
  /// Transforms grammar block <c>stopwhen_path</c> which represents stop conditions that may directly follow to a ptp or lin spline segment.
  /// </summary>
  internal class ModelTransformerStopWhenPath : BaseModelTransformer {
    /// <summary>
    /// The returned object becomes the parent for the child nodes, so the StopWhen is handed back
    /// after it is added to whichever container matched.
    /// </summary>
    public override object Transform(CommonTree tree, object parent) {
      // Spline blocks are tested before the general statement container, so a stop condition
      // inside a spline becomes a spline entry rather than a plain statement.
      if (parent is SplineBlock splBlock) {
        return splBlock.AddEntry(new StopWhen());
      }

      if (parent is PtpSplineBlock ptpBlock) {
        return ptpBlock.AddEntry(new StopWhen());
      }

      if (parent is IStatementContainer sc) {
        return sc.Add(new StopWhen());
      }

      // Any other parent is handed to the shared fallback.
      return TransformerFallback<StopWhen>(tree, parent);
    }
  }
}
