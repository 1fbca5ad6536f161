/*
 * Term that wraps a real constant. Serialization and GetValue both hand off to Value, and the
 * reported data type is Real whatever type is expected.
 */
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Serialization;

namespace BelneVel.Krl2.ObjectModel
{
    public class RealTerm : KrlElement, IKrlTerm
    {
        /// <summary>
        /// Cloning is not supported and always throws.
        /// </summary>
        public override object Clone()
        {
            throw new NotSupportedException();
        }

        public override string ToKrl(Version version, IndentationManager indentationManager)
        {
            // Value must be assigned before serializing, because it is dereferenced directly.
            return Value.ToKrl(version, indentationManager);
        }

        public KrlElement GetValue()
        {
            return Value;
        }

        public DataType GetDataType()
        {
            return BaseDataType.Real;
        }

        public DataType GetDataType(DataType expectedType)
        {
            return GetDataType();
        }

        public ConstantReal Value { get; internal set; }
    }
}
