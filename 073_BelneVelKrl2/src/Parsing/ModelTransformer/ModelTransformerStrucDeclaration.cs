/*
 * Builds a StrucDeclaration for a struc_declaration tree node and attaches it according to the
 * parent's type. It goes into a declaration list, into a function's statements, or into any other
 * statement container, where it is still added but an invalid-location error is also reported. Any
 * other parent goes to TransformerFallback.
 */
namespace BelneVel.Krl2.Parsing.ModelTransformer {
  using Antlr.Runtime.Tree;
  using BelneVel.Krl2.ErrorHandling;
  using BelneVel.Krl2.Interfaces;
  using BelneVel.Krl2.Messenger;
  using BelneVel.Krl2.ObjectModel;
  using BelneVel.Krl2.Properties;

  /// <summary>
  /// Transforms grammar block <c>struc_declaration</c> which represents <see cref="StrucDeclaration"/> objects.
  /// </summary>
  internal class ModelTransformerStrucDeclaration : BaseModelTransformer {
    public override object Transform(CommonTree tree, object parent) {
      var declaration = new StrucDeclaration();

      if (parent is DeclarationList list) {
        list.Add(declaration);
        return declaration;
      }

      if (parent is Function function) {
        declaration.Parent = function;
        function.Statements.Add(declaration);
        return declaration;
      }

      if (parent is IStatementContainer isc) {
        declaration.Parent = isc.As<KrlElement>();
        isc.Statements.Add(declaration);

        // INVALID DECLARATION LOCATION
        var message = new Message(this.File, Resources.InvalidDeclarationLocation, tree.Line, tree.CharPositionInLine + 1, tree.Text.Length);
        // The message column adds one to the tree's character position, and its length is the
        // length of the node's text.
        ErrorStrategy.ReportError(ErrorSource.Transformer, this.File, message);
        return declaration;
      }

      return TransformerFallback<StrucDeclaration>(tree, parent);
    }
  }
}
