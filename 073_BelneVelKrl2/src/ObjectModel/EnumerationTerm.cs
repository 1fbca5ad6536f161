/*
 * Wraps an enumeration constant as an expression term. Its text, end column and type come from
 * that constant.
 */
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Serialization;

namespace BelneVel.Krl2.ObjectModel
{
    public class EnumerationTerm : KrlElement, IKrlTerm
    {
        #region IKrlNode Members

        public override string ToKrl(Version version, IndentationManager indentationManager)
        {
            return ConstantEnumeration.ToKrl(version, indentationManager);
        }

        public ConstantEnum ConstantEnumeration { get; internal set; }

        #endregion IKrlNode Members

        #region IKrlTerm Members

        /// <summary>
        /// The end column follows the wrapped constant, so the term's own stored end column is not
        /// consulted.
        /// </summary>
        public override int EndColumn
        {
            get
            {
                return ConstantEnumeration.EndColumn;
            }
        }

        public KrlElement GetValue()
        {
            return ConstantEnumeration;
        }

        public DataType GetDataType()
        {
            return ConstantEnumeration.GetDataType();
        }

        /// <summary>
        /// An expected type that can hold the constant is returned as is. When none is given or it
        /// does not fit, the constant's own type is used rather than Unknown.
        /// </summary>
        public DataType GetDataType(DataType expectedType)
        {
            if ((expectedType != null) && expectedType.IsAssignableFrom(ConstantEnumeration))
            {
                return expectedType;
            }
            else
            {
                return ConstantEnumeration.GetDataType();
            }
        }

        #endregion IKrlTerm Members
    }
}
