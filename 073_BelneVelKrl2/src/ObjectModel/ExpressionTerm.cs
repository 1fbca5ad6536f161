/*
 * Wraps an expression as a term, optionally enclosed in brackets. Output, source span and type all
 * come from the wrapped expression, and the span widens to the brackets when they are present.
 */
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Serialization;

namespace BelneVel.Krl2.ObjectModel
{
    public class ExpressionTerm : KrlElement, IKrlTerm
    {
        #region IKrlNode Members

        public override string ToKrl(Version version, IndentationManager indentationManager)
        {
            // Parentheses are written only when both brackets were recorded; a single recorded
            // bracket is dropped from the output.
            if ((LeftBracket != null) && (RightBracket != null))
            {
                return String.Format("({0})", Expression.ToKrl(version, indentationManager));
            }
            return Expression.ToKrl(version, indentationManager);
        }

        /// <summary>
        /// When a left bracket exists, the span starts at that bracket rather than at the inner
        /// expression. The setter stores to the base value, which the getter ignores while that
        /// bracket is present.
        /// </summary>
        public override int Column
        {
            get
            {
                if (LeftBracket != null)
                {
                    return LeftBracket.Column;
                }
                return base.Column;
            }

            set
            {
                base.Column = value;
            }
        }

        /// <summary>
        /// Likewise, the span ends at the right bracket's end column when a right bracket exists.
        /// </summary>
        public override int EndColumn
        {
            get
            {
                if (RightBracket != null)
                {
                    return RightBracket.EndColumn;
                }
                return base.EndColumn;
            }
            set
            {
                base.EndColumn = value;
            }
        }

        #endregion IKrlNode Members

        #region IKrlTerm Members

        public KrlElement GetValue()
        {
            return (KrlElement)Expression;
        }

        public DataType GetDataType()
        {
            return Expression.GetResultingType();
        }

        public DataType GetDataType(DataType expectedType)
        {
            return Expression.GetResultingType(expectedType);
        }

        #endregion IKrlTerm Members

        public IKrlExpression Expression { get; internal set; }

        public IKrlBracket LeftBracket { get; internal set; }

        public IKrlBracket RightBracket { get; internal set; }
    }
}
