namespace BelneVel.Krl2.Parsing.ModelTransformer {
  using Antlr.Runtime.Tree;
  using BelneVel.Krl2.ObjectModel;

  /// <summary>
  /// Transforms grammar block <c>then</c> which represents conditional actions in the code.
  /// </summary>
  internal class ModelTransformerThen : BaseModelTransformer {
    public override object Transform(CommonTree tree, object parent) {
      // The Then branch is assigned, not appended, so a second then under the same If would
      // replace the first.
      if (parent is If ifElement) {
        var ifThen = new IfThen();
        ifElement.ThenStatements = ifThen;
        return ifThen;
      }

      return base.Transform(tree, parent);
    }
  }
}
