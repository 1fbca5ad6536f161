/*
 * Wraps a boolean constant as an expression term. Its KRL output comes from that constant and its
 * type is always Bool.
 */
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Serialization;

namespace BelneVel.Krl2.ObjectModel
{
    public class BooleanTerm : KrlElement, IKrlTerm
    {
        #region IKrlNode Members

        public override string ToKrl(Version version, IndentationManager indentationManager)
        {
            return Value.ToKrl(version, indentationManager);
        }

        #endregion IKrlNode Members

        #region IKrlTerm Members

        public ConstantBool Value { get; internal set; }

        public KrlElement GetValue()
        {
            return Value;
        }

        public DataType GetDataType()
        {
            return BaseDataType.Bool;
        }

        /// <summary>
        /// Copies the source position, deep-clones the constant and points the cloned constant's
        /// parent at the new term, so the copy's constant hangs under the copy.
        /// </summary>
        public override object Clone()
        {
            var term = new BooleanTerm
            {
                Line = this.Line,
                Column = this.Column,
                EndColumn = this.EndColumn,
                ParsedToLine = this.ParsedToLine
            };
            term.Value = (ConstantBool)Value.Clone();
            term.Value.Parent = term;
            return term;
        }

        /// <summary>
        /// The expected type is ignored, because a boolean term is Bool in every context.
        /// </summary>
        public DataType GetDataType(DataType expectedType)
        {
            return GetDataType();
        }

        #endregion IKrlTerm Members
    }
}
