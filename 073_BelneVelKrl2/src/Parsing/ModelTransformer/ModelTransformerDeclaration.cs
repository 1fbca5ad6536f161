/*
 * Places a new declaration of type T in a declaration list or a function body. Any other statement
 * container also receives it, but an invalid-location error is reported. Remaining parents go to
 * the typed fallback.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.Messenger;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Properties;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerDeclaration<T> : BaseModelTransformer where T : Declaration, new()
    {
        public override object Transform(CommonTree tree, object parent)
        {
            T newDeclaration = new T();

            if (parent is DeclarationList)
            {
                DeclarationList container = (DeclarationList)parent;
                // Unlike the two branches below, this branch does not set Parent here.
                container.Add(newDeclaration);
                return newDeclaration;
            }
            // Checked before the general container case, so a Function parent never reaches the
            // error branch.
            if (parent is Function)
            {
                Function function = (Function)parent;
                newDeclaration.Parent = function;
                function.Statements.Add(newDeclaration);
                return newDeclaration;
            }
            if (parent is IStatementContainer)
            {
                IStatementContainer container = (IStatementContainer)parent;
                newDeclaration.Parent = container.As<KrlElement>();
                container.Statements.Add(newDeclaration);
                // The error span starts at the one-based token column and covers the token's text
                // length.
                Message message = new Message(File, Resources.InvalidDeclarationLocation, tree.Line, tree.CharPositionInLine + 1, tree.Text.Length);
                ErrorStrategy.ReportError(ErrorSource.Transformer, File, message);
                return newDeclaration;
            }
            return TransformerFallback<T>(tree, parent);
        }
    }
}
