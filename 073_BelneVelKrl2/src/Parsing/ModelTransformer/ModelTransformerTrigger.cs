namespace BelneVel.Krl2.Parsing.ModelTransformer {
  using Antlr.Runtime.Tree;
  using BelneVel.Krl2.Contracts;
  using BelneVel.Krl2.Interfaces;
  using BelneVel.Krl2.ObjectModel;

  /// <summary>
  /// Transforms grammar rule <c>response</c> which represents <see cref="Trigger"/> objects.
  /// </summary>
  internal class ModelTransformerTrigger : BaseModelTransformer {
    /// <summary>
    /// Inside a spline block, the Trigger is wrapped in a SplTrigger entry.
    /// </summary>
    public override object Transform(CommonTree tree, object parent) {
      // in the spline block

      if (parent is SplineBlock sb) {
        var splTrigger = new SplTrigger { Trigger = new Trigger() };
        sb.AddEntry(splTrigger);

        // The inner Trigger, not the SplTrigger wrapper, is returned so that child nodes such as
        // the distance flag attach to it.
        return splTrigger.Trigger;
      }

      // in the ptp spline block

      if (parent is PtpSplineBlock psb) {
        var splTrigger = new SplTrigger { Trigger = new Trigger() };
        psb.AddEntry(splTrigger);

        return splTrigger.Trigger;
      }

      // in any other statement container

      if (parent is IStatementContainer sc) {
        // Outside splines the Trigger is added directly as a statement.
        return sc.Add(new Trigger());
      }
      
      return TransformerFallback<Trigger>(tree, parent);
    }
  }
}
