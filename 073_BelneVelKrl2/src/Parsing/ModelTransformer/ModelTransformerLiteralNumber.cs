/*
 * Turns an integer literal node of the ANTLR tree into object-model values. The kind of parent
 * object decides what is built and where it goes: a constant on a negation, declaration or holder,
 * an index on an identifier or I/O, a loop step, a header revision, or a char length. The three
 * parsing helpers share one rule. They parse the text as an int, retry with a leading minus when
 * MinusAllowed finds an effective negation, and otherwise report IntegerOutOfRange and keep the
 * raw text on the constant so transformation can go on.
 */
namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using System;
    using System.Linq;
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.ErrorHandling;
    using BelneVel.Krl2.Interfaces;
    using BelneVel.Krl2.ObjectModel;
    using BelneVel.Krl2.Properties;

    internal class ModelTransformerLiteralNumber : ModelTransformerLiterals
    {
        /// <summary>
        /// Cases are tried top to bottom and the first matching pattern wins, so the specific
        /// parent types listed above IConstantHolding are handled before that general case.
        /// </summary>
        public override object Transform(CommonTree tree, object parent)
        {
            switch (parent)
            {
                case Negation negation:
                    negation.Term = GetConstantFromInt<ConstantInteger>(tree, typeof(int));
                    return negation.Term;

                case ConstantInteger constantInteger:
                    return this.FillConstant(tree, constantInteger, typeof(int));

                case SwitchCase switchCase:
                    var switchConstantInteger = this.GetConstantFromInt<Constant>(tree, typeof(int));
                    switchCase.SwitchIds.Add(new ConstantValueSwitchId(switchConstantInteger));
                    return switchConstantInteger;

                case VariableDeclaration variableDeclaration:
                    // GetTypeFrom makes a REAL declaration initialised with an integer literal
                    // produce a ConstantReal. The initial value is then checked to sit in a data
                    // file.
                    variableDeclaration.Constant = this.GetConstantFromInt<Constant>(tree, GetTypeFrom(variableDeclaration));
                    this.EnsureIsInDatFile(variableDeclaration, tree);
                    return variableDeclaration.Constant;

                case IConstantHolding constantHolding:
                    constantHolding.Constant = this.GetConstantFromInt<Constant>(tree, typeof(int));
                    return constantHolding.Constant;

                case Id id:
                    var interger = GetConstantInteger(tree);
                    id.AddIndexer(interger);
                    // In an array declaration each index literal adds one dimension and feeds its
                    // value to UpdateSize; e.g. two indexer literals raise Rank twice.
                    if (id.Parent is VariableDeclaration enclosing && enclosing.Type is ArrayOf enclosingType)
                    {
                        enclosingType.Rank++;
                        enclosingType.UpdateSize(interger.Value);
                    }

                    if (id.Parent is StrucMember strucMember)
                    {
                        // The first index of a struct member wraps its type in an ArrayOf sized by
                        // the literal, while later indexes only increase Rank.
                        if (strucMember.Type is ArrayOf array)
                        {
                            array.Rank++;
                        }
                        else
                        {
                            strucMember.SetType(new ArrayOf(strucMember.Type, interger.Value));
                        }
                    }

                    // Parameter definitions follow the same rule as struct members: the first
                    // index wraps the type, later ones raise Rank.
                    if (id.Parent is ParameterDefinition definition)
                    {
                        if (definition.Type is ArrayOf array)
                        {
                            array.Rank++;
                        }
                        else
                        {
                            definition.Type = new ArrayOf(definition.Type, interger.Value);
                        }
                    }

                    return interger;

                case Io io:
                    var result = GetConstantInteger(tree);
                    io.SetIndexer(result);
                    return result;

                case For forClause:
                    // Convert.ToInt32 throws on text that is not an int, and no out-of-range
                    // report is made on this path.
                    forClause.Step = Convert.ToInt32(tree.Text);
                    return forClause;
                case FileHeaderMinorRevision fileHeaderMinorRevision:
                    fileHeaderMinorRevision.Value = Convert.ToUInt32(tree.Text);
                    return null;
                // A number after a CHAR base type turns it into a STRING type. Nothing is returned
                // for this node.
                case BaseDataType baseDataType:
                    if (baseDataType.Type == BaseTypeEnum.Char)
                    {
                        baseDataType.Type = BaseTypeEnum.String;
                    }

                    return null;
                case Function function:
                    // For a function returning CHAR, the literal is read as a length: the return
                    // type becomes an ArrayOf CHAR of that size, keeping the old type's line,
                    // column and module.
                    if (object.Equals(function.Type, BaseDataType.Char))
                    {
                        IKrlDataType backup = function.Type;
                        function.Type = new ArrayOf(BaseDataType.Char, int.Parse(tree.Text)) { Line = backup.Line, Column = backup.Column, Module = backup.Module.AsModuleAllowNull() };
                        return function.Type;
                    }

                    return null;

                default:
                    // Any other parent goes to TransformerFallback with a factory that builds an
                    // integer constant from this node.
                    return this.TransformerFallback(tree, parent, () => this.GetConstantFromInt<ConstantInteger>(tree, typeof(int)));
            }
        }

        /// <summary>
        /// Fills a constant that already exists instead of creating one. When double is expected,
        /// it returns a new ConstantReal instead of the passed constant, reporting RealOutOfRange
        /// if the text does not parse as a double.
        /// </summary>
        private Constant FillConstant(CommonTree tree, Constant constant, Type expectedType)
        {
            if (expectedType == typeof(double))
            {
                if (double.TryParse(tree.Text, out double value))
                {
                    return new ConstantReal(tree.Text) { EndColumn = tree.CharPositionInLine + 1 + tree.Text.Length };
                }

                ErrorStrategy.ReportError(ErrorHandling.ErrorSource.Transformer, this.File, new ModelTransformerException(this.File, Resources.RealOutOfRange, tree.Line, tree.CharPositionInLine + 1, tree.Text.Length));
                return new ConstantReal(tree.Text);
            }

            if (int.TryParse(tree.Text, out int integerValue))
            {
                constant.SetValue(integerValue);
                // CharPositionInLine is zero-based, so adding 1 gives the start column. E.g.
                // position 4 with text "123" gives EndColumn 8, the column just after the literal.
                constant.EndColumn = tree.CharPositionInLine + 1 + tree.Text.Length;
                return constant;
            }

            // Handles the one value that only fits when negative: "2147483648" fails as an int,
            // but under an odd negation "-2147483648" parses to int.MinValue.
            if (MinusAllowed(tree))
            {
                if (int.TryParse("-" + tree.Text, out integerValue))
                {
                    constant.SetValue(integerValue);
                    constant.EndColumn = tree.CharPositionInLine + 1 + tree.Text.Length;
                    return constant;
                }
            }

            // On failure the error spans the whole literal, and the constant is still returned
            // with the raw text in OutOfRangeValue.
            ErrorStrategy.ReportError(ErrorHandling.ErrorSource.Transformer, this.File, new ModelTransformerException(this.File, Resources.IntegerOutOfRange, tree.Line, tree.CharPositionInLine + 1, tree.Text.Length));

            ((ConstantInteger)constant).OutOfRangeValue = tree.Text;

            return constant;
        }

        /// <summary>
        /// Same parsing rule as FillConstant, but it builds a new constant. The result goes through
        /// "as T", so it comes back as null if the built constant is not a T.
        /// </summary>
        private T GetConstantFromInt<T>(CommonTree tree, Type expectedType)
            where T: class, IKrlConstant
        {
            if (expectedType == typeof(double))
            {
                if (double.TryParse(tree.Text, out double value))
                {
                    return new ConstantReal(tree.Text) { EndColumn = tree.CharPositionInLine + 1 + tree.Text.Length } as T;
                }

                ErrorStrategy.ReportError(ErrorHandling.ErrorSource.Transformer, this.File, new ModelTransformerException(this.File, Resources.RealOutOfRange, tree.Line, tree.CharPositionInLine + 1, tree.Text.Length));
                return new ConstantReal(tree.Text) as T;
            }

            if (int.TryParse(tree.Text, out int integerValue))
            {
                return new ConstantInteger(integerValue) { EndColumn = tree.CharPositionInLine + 1 + tree.Text.Length } as T;
            }

            if (MinusAllowed(tree))
            {
                if (int.TryParse("-" + tree.Text, out integerValue))
                {
                    return new ConstantInteger(integerValue) { EndColumn = tree.CharPositionInLine + 1 + tree.Text.Length } as T;
                }
            }

            ErrorStrategy.ReportError(ErrorHandling.ErrorSource.Transformer, this.File, new ModelTransformerException(this.File, Resources.IntegerOutOfRange, tree.Line, tree.CharPositionInLine + 1, tree.Text.Length));

            // This fallback carries only OutOfRangeValue, with no value and no EndColumn.
            return new ConstantInteger { OutOfRangeValue = tree.Text } as T;
        }

        /// <summary>
        /// Int-only variant used for indexers. It always returns a ConstantInteger, either parsed
        /// or holding the out-of-range text.
        /// </summary>
        private ConstantInteger GetConstantInteger(CommonTree tree)
        {
            if (int.TryParse(tree.Text, out int integerValue))
            {
                return new ConstantInteger(integerValue) { EndColumn = tree.CharPositionInLine + 1 + tree.Text.Length };
            }

            if (MinusAllowed(tree))
            {
                if (int.TryParse("-" + tree.Text, out integerValue))
                {
                    return new ConstantInteger(integerValue) { EndColumn = tree.CharPositionInLine + 1 + tree.Text.Length };
                }
            }

            ErrorStrategy.ReportError(ErrorHandling.ErrorSource.Transformer, this.File, new ModelTransformerException(this.File, Resources.IntegerOutOfRange, tree.Line, tree.CharPositionInLine + 1, tree.Text.Length));

            return new ConstantInteger { OutOfRangeValue = tree.Text };
        }

        /// <summary>
        /// True when the node has a Minus child, or when its parent is a Negation whose own parent
        /// has an odd count of Minus children. E.g. two minus signs cancel, so "--2147483648" stays
        /// out of range.
        /// </summary>
        private static bool MinusAllowed(CommonTree tree)
        {
            if (tree.Children?.FirstOrDefault(c => c.Type.Equals(KrlParser.Minus)) != null)
            {
                return true;
            }

            if (tree.Parent.Type == KrlParser.Negation)
            {
                return IsOdd(((CommonTree)tree.Parent.Parent).Children.Count(c => c.Type == KrlParser.Minus));
            }

            return false;
        }

        /// <summary>
        /// A negative odd value gives remainder -1, which is still non-zero, so it counts as odd.
        /// </summary>
        public static bool IsOdd(int value)
        {
            return value % 2 != 0;
        }

        /// <summary>
        /// Only a type whose name is exactly "REAL" maps to double. A null declaration, a null type
        /// or any other name gives int.
        /// </summary>
        private Type GetTypeFrom(VariableDeclaration variableDeclaration)
        {
            if (variableDeclaration?.Type == null)
            {
                return typeof(int);
            }

            if (object.Equals(variableDeclaration.Type.GetName(), "REAL"))
            {
                return typeof(double);
            }

            return typeof(int);
        }
    }
}
