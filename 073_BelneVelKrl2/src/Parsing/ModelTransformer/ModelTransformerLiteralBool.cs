/*
 * Turns a boolean literal into model values according to the parent node. It becomes the constant
 * of a variable declaration, which must be in a dat file, or of an IConstantHolding. It can also
 * become a negation's term, a Signal's IsDefined flag, or an Expression set on an Exec. Any other
 * parent goes through TransformerFallback, which builds a bare ConstantBool. Convert.ToBoolean
 * parses the text case-insensitively and throws FormatException on anything but true or false.
 */
using System;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    /// <summary>
    /// Transforms a bool literal.
    /// </summary>
    internal class ModelTransformerLiteralBool : ModelTransformerLiterals
    {
        /// <summary>
        /// Search for a bool literal.
        /// </summary>
        /// <param name="tree">The current tree.</param>
        /// <param name="parent">The parent of the new constant.</param>
        /// <returns>The new constant.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            var variableDeclaration = parent as VariableDeclaration;
            if (variableDeclaration != null)
            {
                variableDeclaration.Constant = GetConstantFromBoolLit(tree, variableDeclaration);
                this.EnsureIsInDatFile(variableDeclaration, tree);
                return variableDeclaration.Constant;
            }

            var negation = parent as Negation;
            if (negation != null)
            {
                negation.Term = GetConstantFromBoolLit(tree, negation);
                return negation.Term;
            }

            var constantHolding = parent as IConstantHolding;
            if (constantHolding != null)
            {
                // The constant's Parent is the holder only when the holder is also a KrlElement,
                // and null otherwise.
                KrlElement parentToUse = null;
                {
                    var ele = constantHolding as KrlElement;
                    if (ele != null)
                    {
                        parentToUse = ele;
                    }
                }

                constantHolding.Constant = GetConstantFromBoolLit(tree, parentToUse);
                return constantHolding.Constant;
            }

            var signal = parent as Signal;
            if (signal != null)
            {
                signal.IsDefined = GetConstantFromBoolLit(tree, signal);
                // The constant is stored only in IsDefined, and nothing is returned for this node.
                return null;
            }

            var exec = parent as Exec;
            if (exec != null)
            {
                // This Expression gets the module, but unlike the other cases it gets no line or
                // column.
                Expression expression = new Expression { Module = this.Module };
                expression.Set(Convert.ToBoolean(tree.Text));
                exec.Expression = expression;
                return expression;
            }

            // The factory gives no line, column or parent, unlike constants built by
            // GetConstantFromBoolLit.
            return this.TransformerFallback<ConstantBool>(tree, parent, () => new ConstantBool(Convert.ToBoolean(tree.Text)));
        }

        /// <summary>
        /// Gets the constant from bool literal.
        /// </summary>
        /// <param name="tree">The tree.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>A newly created instance of a Constant bool.</returns>
        private static ConstantBool GetConstantFromBoolLit(CommonTree tree, KrlNode parent)
        {
            // ANTLR's CharPositionInLine is 0-based, so a literal found at position 4 gets Column
            // 5.
            return new ConstantBool(Convert.ToBoolean(tree.Text))
                       {
                           Line = tree.Line,
                           Column = tree.CharPositionInLine + 1,
                           Parent = parent
                       };
        }
    }
}
