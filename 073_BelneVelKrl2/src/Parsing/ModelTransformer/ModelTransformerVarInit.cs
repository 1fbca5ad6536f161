namespace BelneVel.Krl2.Parsing.ModelTransformer {
  using Antlr.Runtime.Tree;
  using BelneVel.Krl2.ObjectModel;

  /// <summary>
  /// Transforms grammar block <c>var_init</c> which represents <see cref="VariableDeclaration"/> objects.
  /// </summary>
  internal class ModelTransformerVarInit : BaseModelTransformer {
    /// <summary>
    /// Only a declaration list produces a declaration; any other parent goes to the base
    /// transformer.
    /// </summary>
    public override object Transform(CommonTree tree, object parent) {
      if (parent is DeclarationList dec) {
        var init = new VariableDeclaration();
        dec.Add(init);
        return init;
      }

      return base.Transform(tree, parent);
    }
  }
}
