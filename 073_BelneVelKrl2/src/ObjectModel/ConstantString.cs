/*
 * Represents a STRING literal and writes it wrapped in double quotes. A null or empty value, which
 * the parameterless constructor produces, is written as a quoted single space instead of empty
 * quotes. Clone copies the value and the source position.
 */
using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal class ConstantString : ConstantGeneric<string>, IKrlConstantString
    {
        public ConstantString(string value) : base(value)
        {
        }

        public ConstantString()
            : base(null)
        {
        }

        public override object Clone()
        {
            return new ConstantString(Value) {Line = Line, Column = Column, ParsedToLine = ParsedToLine, EndColumn = EndColumn };
        }

        public override IKrlDataType GetDataType()
        {
            return BaseDataType.String;
        }

        public override string ToKrl(IFormatterContext context)
        {
            return string.IsNullOrEmpty(Value)
                ? "\" \""
                : "\"" + Value + "\"";
        }
    }
}
