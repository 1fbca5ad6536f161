/*
 * Turns a quoted string literal node into object-model values, chosen by parent type. It builds
 * char or string constants for CHAR declarations, negations, constant holders and switch cases,
 * fills existing string constants, and sets the device and file name expressions of a MoveEmi.
 * Quoted text of one character, or a single-quoted H or B form, becomes a ConstantChar unless a
 * string is forced. Parents matching no case, and a MoveEmi whose names are already set, go to
 * base.Transform.
 */
namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.Interfaces;
    using BelneVel.Krl2.ObjectModel;

    internal class ModelTransformerLiteralString : ModelTransformerLiterals
    {
        public override object Transform(CommonTree tree, object parent)
        {
            switch (parent)
            {
                // The guard routes only CHAR declarations here. Other declarations fall through to
                // the later cases or to base.Transform.
                case VariableDeclaration variableDeclaration when BaseDataType.Char.Equals(variableDeclaration.Type):
                    variableDeclaration.Constant = GetConstantFromStringLit<Constant>(tree);
                    this.EnsureIsInDatFile(variableDeclaration, tree);
                    return variableDeclaration.Constant;

                case Negation negation:
                    // Under a negation mustBeString is true, so even a one-character literal stays
                    // a ConstantString.
                    negation.Term = GetConstantFromStringLit<ConstantString>(tree, true);
                    return negation.Term;

                case ConstantString constantString:
                    // An existing ConstantString is filled in place and returned, not replaced.
                    return FillConstantString(constantString, tree);

                case IConstantHolding constantHolding:
                    constantHolding.Constant = GetConstantFromStringLit<Constant>(tree);
                    return constantHolding.Constant;

                case SwitchCase switchCase:
                    var constant = GetConstantFromStringLit<Constant>(tree);
                    switchCase.SwitchIds.Add(new ConstantValueSwitchId(constant));
                    return constant;

                case MoveEmi moveEmi:
                    // Quotes are stripped, and the text is wrapped in the full LogicalExpression,
                    // Addition, Multiplication, Unary and Negation chain so the name is stored as
                    // an Expression.
                    var text = tree.Text.Trim('"');
                    var expression = new Expression();
                    expression.SetLeftOperand(new LogicalExpression
                                {
                                    Operands =
                                        {
                                            new Addition
                                                {
                                                    Operands =
                                                        {
                                                            new Multiplication
                                                                {
                                                                    Operands =
                                                                        {
                                                                            new Unary
                                                                                {
                                                                                    Negation =
                                                                                        new Negation
                                                                                            {
                                                                                                Term = new ConstantString(text)
                                                                                            }
                                                                                }
                                                                        }
                                                                }
                                                        }
                                                }
                                        }
                                });

                    // The first string literal fills DeviceName and the second fills FileName,
                    // each returning null. A third one breaks out of the switch to base.Transform.
                    if (moveEmi.DeviceName == null)
                    {
                        moveEmi.DeviceName = expression;
                        return null;
                    }

                    if (moveEmi.FileName == null)
                    {
                        moveEmi.FileName = expression;
                        return null;
                    }

                    break;
            }

            return base.Transform(tree, parent);
        }

        private static ConstantString FillConstantString(ConstantString constantString, CommonTree tree)
        {
            constantString.EndColumn = tree.CharPositionInLine + 1 + tree.Text.Length;
            constantString.Value = tree.Text.Trim('"');
            return constantString;
        }

        /// <summary>
        /// Trim strips every leading and trailing double quote, e.g. "\"A\"" becomes A. Its length
        /// of 1 gives a ConstantChar in Char format, while EndColumn still counts the quoted
        /// length.
        /// </summary>
        private static T GetConstantFromStringLit<T>(CommonTree tree, bool mustBeString = false)
            where T:class, IKrlConstant
        {
            var text = tree.Text.Trim('"');
            if (!mustBeString && text.Length == 1)
            {
                return new ConstantChar(text[0], KrlCharacterFormat.Char) { EndColumn = tree.CharPositionInLine + 1 + tree.Text.Length } as T;
            }

            // Longer texts become a char constant only in the quoted hex or binary form. Otherwise
            // a ConstantString is built.
            if (!mustBeString && TryCreateCharConstant(text, out var constant))
            {
                constant.EndColumn = tree.CharPositionInLine + 1 + tree.Text.Length;
                return constant as T;
            }

            return new ConstantString(text) { EndColumn = tree.CharPositionInLine + 1 + tree.Text.Length, Value = text } as T;
        }

        /// <summary>
        /// Accepts text enclosed in single quotes with an H or B prefix, e.g. 'HFF' gives 255 as
        /// HexChar and 'B101' gives 5 as BinaryChar. Trim also removes trailing H or B letters. Any
        /// exception from the conversion, such as empty or invalid digits, yields false.
        /// </summary>
        private static bool TryCreateCharConstant(string text, out Constant constant)
        {
            if (text.StartsWith("'") && text.EndsWith("'"))
            {
                text = text.Trim('\'');
                if (text.StartsWith("H", System.StringComparison.InvariantCultureIgnoreCase))
                {
                    var bareText = text.Trim('H', 'h');
                    try
                    {
                        constant = new ConstantChar((char)System.Convert.ToInt32(bareText, 16), KrlCharacterFormat.HexChar);
                        return true;
                    }
                    catch
                    {
                        constant = null;
                        return false;
                    }
                }

                if (text.StartsWith("B", System.StringComparison.InvariantCultureIgnoreCase))
                {
                    var bareText = text.Trim('B', 'b');
                    try
                    {
                        constant = new ConstantChar((char)System.Convert.ToInt32(bareText, 2), KrlCharacterFormat.BinaryChar);
                        return true;
                    }
                    catch
                    {
                        constant = null;
                        return false;
                    }
                }
            }

            constant = null;
            return false;
        }
    }
}
