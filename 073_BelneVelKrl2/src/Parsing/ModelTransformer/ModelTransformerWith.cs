/*
 * For a with clause no new node is made. A spline segment, spline block or PTP spline block
 * returns its own Assignments collection as the result, and other parents use the base transform.
 */
namespace BelneVel.Krl2.Parsing.ModelTransformer {
  using Antlr.Runtime.Tree;
  using BelneVel.Krl2.ObjectModel;

  /// <summary>
  /// Transforms grammar block <c>with</c> which represents sequence of assignments.
  /// </summary>
  internal class ModelTransformerWith : BaseModelTransformer {
    public override object Transform(CommonTree tree, object parent) {
      if (parent is SplineSegment spl) {
        return spl.Assignments;
      }

      if (parent is SplineBlock spb) {
        return spb.Assignments;
      }

      if (parent is PtpSplineBlock psb) {
        return psb.Assignments;
      }

      return base.Transform(tree, parent);
    }
  }
}
