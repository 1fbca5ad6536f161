using System;
using System.ComponentModel.Composition;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Messenger;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Properties;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    /// <summary>
    /// Transforms 'CALL' and other function parameters.
    /// </summary>
    [Export(typeof(BaseModelTransformer))]
    [ModelTransformer(30777)]
    internal class ModelTransformerCallParameter : BaseModelTransformer
    {
        /// <summary>
        /// The token type of an empty parameter.
        /// </summary>
        private const int EmptyTokenType = 63;

        /// <summary>
        /// Executes the transformation.
        /// </summary>
        /// <param name="tree">The tree.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>The new parent.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            // The expression is built before the parent checks, so it is discarded for parents
            // that are not calls.
            IKrlExpression parameter = CreateExpression(tree);

            Copen copenParent = parent as Copen;

            // A third or later argument of COPEN reports an error one column wide, but the
            // argument is still added.
            if (copenParent != null && copenParent.Arguments.Count >= 2)
            {
                Message message = new Message(File, Resources.InvalidParameterCount, tree.Line, tree.CharPositionInLine + 1, 1);
                ErrorStrategy.ReportError(ErrorSource.Transformer, File, message);
            }

            Call call = parent as Call;

            if (call != null)
            {
                call.Arguments.Add(parameter);
                return parameter;
            }

            return base.Transform(tree, parent);
        }

        /// <summary>
        /// Creates the expression.
        /// </summary>
        /// <param name="tree">The tree.</param>
        /// <returns>The new expression.</returns>
        private static IKrlExpression CreateExpression(CommonTree tree)
        {
            // A single empty token child marks an omitted argument, as in "F(a,,b)", kept as an
            // EmptyExpression to preserve positions.
            if (tree.ChildCount == 1 && tree.Children[0].Type == EmptyTokenType)
            {
                return new EmptyExpression();
            }

            // The left operand's column is 1-based, from CharPositionInLine plus one.
            return new Expression() { LeftOperand = { Column = tree.CharPositionInLine + 1 } };
        }
    }
}
