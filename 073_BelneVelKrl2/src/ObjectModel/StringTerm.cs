/*
 * Term that wraps a string constant and adapts its reported type to the context. An expected array
 * gives a char array, a one-character literal can count as Int or Char, and otherwise the type is
 * String.
 */
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Serialization;

namespace BelneVel.Krl2.ObjectModel
{
    public class StringTerm : KrlElement, IKrlTerm
    {
        public override object Clone()
        {
            throw new NotSupportedException("StringTerms can not be cloned yet");
        }

        public override string ToKrl(Version version, IndentationManager indentationManager)
        {
            return Value.ToKrl(version, indentationManager);
        }

        public KrlElement GetValue()
        {
            return Value;
        }

        public DataType GetDataType()
        {
            return BaseDataType.String;
        }

        public DataType GetDataType(DataType expectedType)
        {
            // With no expected type, the plain String type is returned.
            if (expectedType == null)
            {
                return GetDataType();
            }

            // Any array expectation gives a char array sized to the literal, so 'ABC' yields
            // ArrayOf(Char, 3). Value and its string must be non-null here.
            if (expectedType is ArrayOf)
            {
                return new ArrayOf(BaseDataType.Char, Value.Value.Length);
            }

            // A one-character literal can stand in for an Int or a Char when the context expects
            // one. Any other expectation falls through to String.
            if (Value?.Value?.Length == 1)
            {
                if (Equals(expectedType, BaseDataType.Int))
                {
                    return BaseDataType.Int;
                }

                if (Equals(expectedType, BaseDataType.Char))
                {
                    return BaseDataType.Char;
                }
            }

            return BaseDataType.String;
        }

        public ConstantString Value { get; internal set; }
    }
}
