namespace BelneVel.Krl2.Parsing.ModelTransformer {
  using Antlr.Runtime.Tree;
  using BelneVel.Krl2.Interfaces;
  using BelneVel.Krl2.ObjectModel;

  /// <summary>
  /// Transforms grammar block <c>while_loop</c> which represents <see cref="While"/> instances.
  /// </summary>
  internal class ModelTransformerWhile : BaseModelTransformer {
    public override object Transform(CommonTree tree, object parent) {
      // While is accepted in any statement container, spline blocks included if they implement it.
      if (parent is IStatementContainer isc) {
        return isc.Add(new While());
      }
      
      return base.Transform(tree, parent);
    }
  }
}
