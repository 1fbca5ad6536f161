using Antlr.Runtime.Tree;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;
using System;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    /// <summary>
    /// Transform a hex literal.
    /// </summary>
    internal class ModelTransformerLiteralHex : ModelTransformerLiterals
    {
        /// <summary>
        /// Search for a hex literal.
        /// </summary>
        /// <param name="tree">The current tree.</param>
        /// <param name="parent">The parent of the new constant.</param>
        /// <returns>The new constant.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            // The constant is built before the parent is known, so every branch except the
            // existing-integer one shares this instance.
            var constInt = CreatNumericConstant<ConstantInteger>(tree.Text);
            // EndColumn is one-based and points past the last character: a 5-character literal at
            // zero-based column 3 ends at 9.
            constInt.EndColumn = tree.CharPositionInLine + 1 + tree.Text.Length;
            var varDecl = parent as VariableDeclaration;
            if (varDecl != null)
            {
                varDecl.Constant = constInt;
                this.EnsureIsInDatFile(varDecl, tree);
                return constInt;
            }

            var negation = parent as Negation;
            if (negation != null)
            {
                negation.Term = constInt;
                return negation.Term;
            }

            var constantHolding = parent as IConstantHolding;
            if (constantHolding != null)
            {
                constantHolding.Constant = constInt;
                return constInt;
            }
            
            var constDecl = parent as ConstantInteger;
            if (constDecl != null)
            {
                // An existing integer is filled in place and the prepared constant is discarded.
                return FillConstant(constDecl, tree.Text);
            }

            var switchCase = parent as SwitchCase;
            if (switchCase != null)
            {
                switchCase.SwitchIds.Add(new ConstantValueSwitchId(constInt));
                return constInt;
            }

            return base.Transform(tree, parent);
        }

        /// <summary>
        /// Creates a new constant from an hex.
        /// </summary>
        /// <typeparam name="T">The Type of the Constant.</typeparam>
        /// <param name="treeText">The tree text.</param>
        /// <returns>A new constant instance.</returns>
        internal static T CreatNumericConstant<T>(string treeText) where T : Constant
        {
            // Quote and H markers are stripped and the rest parsed as base 16, so 'HFF' gives 255.
            // Values above 7FFFFFFF come back negative, and more than eight digits throw.
            var number = Convert.ToInt32(treeText.Trim('\'', 'H', 'h'), 16);

            if (typeof(T) == typeof(ConstantInteger))
            {
                return new ConstantInteger(number, KrlNumberFormat.Hex) as T;
            }

            if (typeof(T) == typeof(ConstantChar))
            {
                // A char takes the low 16 bits of the parsed number.
                return new ConstantChar((char) number, KrlCharacterFormat.Hex) as T;
            }

            // Any other constant type gets null.
            return default(T);
        }

        /// <summary>
        /// Fills the constant.
        /// </summary>
        /// <param name="constant">The constant.</param>
        /// <param name="treeText">The tree text.</param>
        /// <returns>A filled instance.</returns>
        internal static ConstantInteger FillConstant(ConstantInteger constant, string treeText)
        {
            var number = Convert.ToInt32(treeText.Trim('\'', 'H', 'h'), 16);
            constant.Value = number;
            constant.NumberFormat = KrlNumberFormat.Hex;
            return constant;
        }
    }
}
