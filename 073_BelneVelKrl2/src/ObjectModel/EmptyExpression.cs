/*
 * Stands in for an expression with no text. It renders as an empty string and has zero width,
 * because EndColumn is tied to Column. Its type is whatever the caller expects, or
 * DataType.Unknown when no type is given.
 */
namespace BelneVel.Krl2.ObjectModel
{
    internal class EmptyExpression : ExpressionBase
    {
        public override int Column { get; internal set; }

        public override int EndColumn
        {
            get { return Column; }
            // Writing EndColumn moves Column, since both share one value.
            internal set { Column = value; }
        }

        public override int Line { get; internal set; }
        public override Contracts.IKrlModule Module { get; internal set; }

        public override int ParsedToLine { get; internal set; }

        public override object Clone()
        {
            return new EmptyExpression
                   {
                       Line = Line,
                       Column = Column
                   };
        }

        public override Contracts.IKrlDataType GetResultingType(Contracts.IKrlDataType expectedType)
        {
            return expectedType ?? DataType.Unknown;
        }

        public override string ToKrl(Contracts.IFormatterContext context)
        {
            return string.Empty;
        }
    }
}
