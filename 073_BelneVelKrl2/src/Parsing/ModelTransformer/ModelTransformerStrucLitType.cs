namespace BelneVel.Krl2.Parsing.ModelTransformer {
  using Antlr.Runtime.Tree;
  using BelneVel.Krl2.Contracts;
  using BelneVel.Krl2.ObjectModel;

  /// <summary>
  /// Transforms grammar block <c>strucliteraltype</c> which represents the type name of a structure literal.
  /// </summary>
  internal class ModelTransformerStrucLitType : BaseModelTransformer {
    public override object Transform(CommonTree tree, object parent) {
      // A literal's type name adds no node of its own; the Aggregate stays the parent for the
      // children.
      if (parent is Aggregate) {
        return parent;
      }

      return base.Transform(tree, parent);
    }
  }
}
