using System;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    /// <summary>
    /// Transforms a Bin literal.
    /// </summary>
    internal class ModelTransformerLiteralBin : ModelTransformerLiterals
    {
        /// <summary>
        /// Search for a bin literal.
        /// </summary>
        /// <param name="tree">The current tree.</param>
        /// <param name="parent">The parent of the new constant.</param>
        /// <returns>The new constant.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            var variableDeclaration = parent as VariableDeclaration;
            if (variableDeclaration != null)
            {
                // A declaration takes the literal as its initial value, which is only allowed in
                // data files.
                variableDeclaration.Constant = GetConstantFromBinLit(tree);

                this.EnsureIsInDatFile(variableDeclaration, tree);

                return variableDeclaration.Constant;
            }

            var negation = parent as Negation;
            if (negation != null)
            {
                negation.Term = GetConstantFromBinLit(tree);
                return negation.Term;
            }

            var constantHolding = parent as IConstantHolding;
            if (constantHolding != null)
            {
                constantHolding.Constant = GetConstantFromBinLit(tree);
                return constantHolding.Constant;
            }

            // An existing integer constant is filled in place rather than replaced, keeping the
            // object its owner already holds.
            var constantInteger = parent as ConstantInteger;
            if (constantInteger != null)
            {
                return FillConstantFromBinLit(constantInteger, tree);
            }

            ////Special case: Switch
            var switchCase = parent as SwitchCase;
            if (switchCase != null)
            {
                var newInt = GetConstantFromBinLit(tree);
                switchCase.SwitchIds.Add(new ConstantValueSwitchId(newInt));
                return newInt;
            }

            return base.Transform(tree, parent);
        }

        /// <summary>
        /// Gets the constant from bin literal.
        /// </summary>
        /// <param name="tree">The tree.</param>
        /// <returns>A new instance of a Constant integer.</returns>
        private static ConstantInteger GetConstantFromBinLit(CommonTree tree)
        {
            // The quote and B markers are stripped and the digits parsed as base 2, so 'B101'
            // gives 5 with binary format kept for output. More than 32 digits or other characters
            // make Convert throw.
            return new ConstantInteger(Convert.ToInt32(tree.Text.Trim('\'', 'B', 'b'), 2), KrlNumberFormat.Binary);
        }

        /// <summary>
        /// Fills the constant from bin literal.
        /// </summary>
        /// <param name="constantInteger">The constant integer.</param>
        /// <param name="tree">The tree.</param>
        /// <returns>A filled Constant integer.</returns>
        private static ConstantInteger FillConstantFromBinLit(ConstantInteger constantInteger, CommonTree tree)
        {
            constantInteger.Value = Convert.ToInt32(tree.Text.Trim('\'', 'B', 'b'), 2);
            constantInteger.NumberFormat = KrlNumberFormat.Binary;
            return constantInteger;
        }
    }
}
