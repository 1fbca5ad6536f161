/*
 * Creates no node. For a var_type under a Function or a VariableDeclaration, that parent is
 * returned unchanged. Any other parent goes to the base transform.
 */
namespace BelneVel.Krl2.Parsing.ModelTransformer {
  using Antlr.Runtime.Tree;
  using BelneVel.Krl2.ObjectModel;

  /// <summary>
  /// Transforms grammar block <c>var_type</c> which represents data types.
  /// </summary>
  internal class ModelTransformerVarType : BaseModelTransformer {
    public override object Transform(CommonTree tree, object parent) {
      if (parent is Function function) {
        return function;
      }

      if (parent is VariableDeclaration declaration) {
        return declaration;
      }

      return base.Transform(tree, parent);
    }
  }
}
