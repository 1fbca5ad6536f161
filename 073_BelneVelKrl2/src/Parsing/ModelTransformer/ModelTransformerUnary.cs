/*
 * Inside a Multiplication, a new Unary is appended to its operands and returned. Inside a Trigger,
 * the trigger itself is returned and no Unary is created. Other parents go to TransformerFallback.
 */
namespace BelneVel.Krl2.Parsing.ModelTransformer {
  using Antlr.Runtime.Tree;
  using BelneVel.Krl2.Contracts;
  using BelneVel.Krl2.ObjectModel;

  /// <summary>
  /// Transforms grammar block <c>unary</c> which represents <see cref="Unary"/> instances.
  /// </summary>
  internal class ModelTransformerUnary : BaseModelTransformer {
    public override object Transform(CommonTree tree, object parent) {
      if (parent is Multiplication multiplication) {
        var unary = new Unary();
        multiplication.Operands.Add(unary);
        return unary;
      }

      if (parent is Trigger unar) {
        return unar;
      }

      return TransformerFallback<Unary>(tree, parent);
    }
  }
}
