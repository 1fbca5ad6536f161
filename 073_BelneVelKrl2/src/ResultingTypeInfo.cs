/*
 * Holds the data type worked out for an expression, plus a flag that marks the result as
 * ambiguous. The type checks delegate to the wrapped type, and Text feeds the debugger display.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using System.Diagnostics;

namespace BelneVel.Krl2
{
    [DebuggerDisplay("{Text}")]
    internal struct ResultingTypeInfo
    {
        public string Text
        {
            get
            {
                // The flag is checked first, so Ambiguous shows "Ambiguous" rather than the name
                // of its unknown type.
                if (!IsAmbiguous)
                    return Type.GetName();
                return "Ambiguous";
            }
        }
        public bool IsAmbiguous { get; set; }

        public IKrlDataType Type { get; set; }

        public bool IsBoolean()
        {
            return Equals(Type, BaseDataType.Bool);
        }

        public bool IsUnknown()
        {
            return Type.IsUnknown();
        }

        /// <summary>
        /// Only INT or REAL types count as arithmetic.
        /// </summary>
        public bool IsArithmeticCompatible()
        {
            return Type.IsInt() || Type.IsReal();
        }

        public bool IsReal()
        {
            return Type.IsReal();
        }

        public static ResultingTypeInfo Unknown { get; } = new ResultingTypeInfo()
        {
            Type = DataType.Unknown,
        };

        /// <summary>
        /// Unknown and Ambiguous both hold DataType.Unknown, so IsUnknown() is true for both. Only
        /// IsAmbiguous tells them apart.
        /// </summary>
        public static ResultingTypeInfo Ambiguous { get; } = new ResultingTypeInfo()
        {
            Type = DataType.Unknown,
            IsAmbiguous = true
        };
    }
}
