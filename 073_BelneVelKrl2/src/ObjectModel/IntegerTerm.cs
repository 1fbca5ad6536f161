/*
 * Wraps an integer constant as a term of type Int, writing the constant's text without leading
 * minus signs.
 */
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.Serialization;

namespace BelneVel.Krl2.ObjectModel
{
    public class IntegerTerm : KrlElement, IKrlTerm
    {
        #region IKrlNode Members

        /// <summary>
        /// The cloned constant gets the new term as its parent before it is attached, so the copy's
        /// parent link points into the copy.
        /// </summary>
        public override object Clone()
        {
            var term = new IntegerTerm { Line = this.Line, Column = this.Column, ParsedToLine = this.ParsedToLine, EndColumn = this.EndColumn };

            var constant = (ConstantInteger)Value.Clone();
            constant.Parent = term;
            term.Value = constant;

            return term;
        }

        public override string ToKrl(Version version, IndentationManager indentationManager)
        {
            // TrimStart removes every leading '-', so a constant written as -5 comes out as 5.
            return Value.ToKrl(version, indentationManager).TrimStart('-');
        }

        #endregion IKrlNode Members

        #region IKrlTerm Members

        public KrlElement GetValue()
        {
            return Value;
        }

        public DataType GetDataType()
        {
            return BaseDataType.Int;
        }

        public DataType GetDataType(DataType expectedType)
        {
            return GetDataType();
        }

        #endregion IKrlTerm Members

        public ConstantInteger Value { get; internal set; }
    }
}
