/*
 * Models one comparison operator of a condition. The operator kind fixed at construction decides
 * its text, its width and its logical negation. Column and Module are stored, while Line and
 * ParsedToLine come from the parent node. The setters of EndColumn, Line and ParsedToLine ignore
 * their values.
 */
using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    /// Used as a operator in @code KrlIfClause@endcode statements.
    /// </summary>
    internal class EqualityOperator : KrlNode, IKrlEqualityOperator
    {
        public EqualityOperator(EqualityOperatorType type)
        {
            OperatorType = type;
        }

        public override object Clone()
        {
            // Only the operator kind and Column carry over into the clone. The other setters
            // discard their values, so the clone's line follows its own Parent.
            return new EqualityOperator(OperatorType)
                   {
                       Line = Line,
                       Column = Column,
                       ParsedToLine = ParsedToLine,
                       EndColumn = EndColumn
                   };
        }
            
        /// <summary>
        /// The equality operator type.
        /// </summary>
        public EqualityOperatorType OperatorType { get; }

        /// <summary>
        /// Inverts the condition.
        /// </summary>
        public IKrlEqualityOperator Invert()
        {
            // Returns a new operator for the negated comparison: < becomes >=, <= becomes >, and
            // == and <> swap. None maps to None, and any other value throws.
            switch (OperatorType)
            {
                case EqualityOperatorType.None:
                    return new EqualityOperator(EqualityOperatorType.None);
                case EqualityOperatorType.Equal:
                    return new EqualityOperator(EqualityOperatorType.NotEqual);
                case EqualityOperatorType.NotEqual:
                    return new EqualityOperator(EqualityOperatorType.Equal);
                case EqualityOperatorType.Less:
                    return new EqualityOperator(EqualityOperatorType.GreaterEqual);
                case EqualityOperatorType.LessEqual:
                    return new EqualityOperator(EqualityOperatorType.Greater);
                case EqualityOperatorType.Greater:
                    return new EqualityOperator(EqualityOperatorType.LessEqual);
                case EqualityOperatorType.GreaterEqual:
                    return new EqualityOperator(EqualityOperatorType.Less);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public override int Column
        {
            get; internal set;
        }

        public override int EndColumn
        {
            get
            {
                // The end is Column plus the length of the operator's text. For example, '<=' at
                // column 10 ends at 12 and '<' at column 10 ends at 11. None and unknown kinds
                // have zero width.
                switch (OperatorType)
                {
                    case EqualityOperatorType.None:
                        return Column;
                    case EqualityOperatorType.Equal:
                        return Column + 2;
                    case EqualityOperatorType.NotEqual:
                        return Column + 2;
                    case EqualityOperatorType.Less:
                        return Column + 1;
                    case EqualityOperatorType.LessEqual:
                        return Column + 2;
                    case EqualityOperatorType.Greater:
                        return Column + 1;
                    case EqualityOperatorType.GreaterEqual:
                        return Column + 2;
                    default:
                        return Column;
                }
            }
            // Values are discarded, because EndColumn is derived from Column and the operator
            // kind.
            internal set { }
        }

        public override int Line
        {
            // Without a parent, the line is -1.
            get { return Parent?.Line ?? -1; }
            internal set {}
        }

        public override IKrlModule Module
        {
            get; internal set;
        }

        public override int ParsedToLine
        {
            // Reported as ending on the same line it starts on.
            get { return Line; }
            internal set {}
        }

        public override string ToKrl(IFormatterContext context)
        {
            switch (OperatorType)
            {
                case EqualityOperatorType.None:
                    return string.Empty;
                case EqualityOperatorType.Equal:
                    return "==";
                case EqualityOperatorType.NotEqual:
                    return "<>";
                case EqualityOperatorType.Less:
                    return "<";
                case EqualityOperatorType.LessEqual:
                    return "<=";
                case EqualityOperatorType.Greater:
                    return ">";
                case EqualityOperatorType.GreaterEqual:
                    return ">=";
                default:
                    // Unknown values throw here, whereas EndColumn gives them zero width.
                    throw new InvalidOperationException("Invalid operator type");
            }
        }
    }
}
