namespace BelneVel.Krl2.Parsing.ModelTransformer {
  using Antlr.Runtime.Tree;
  using BelneVel.Krl2.ObjectModel;

  /// <summary>
  /// Transforms grammar block <c>until_expr</c> which represents <see cref="Until"/> objects.
  /// </summary>
  internal class ModelTransformerUntil : BaseModelTransformer {
    public override object Transform(CommonTree tree, object parent) {
      // Assigned, not appended, so a repeat holds only one until condition.
      if (parent is Repeat repeat) {
        repeat.UntilElement = new Until();
        return repeat.UntilElement;
      }

      return base.Transform(tree, parent);
    }
  }
}
