/*
 * Character constant that can be written as a quoted character or as a binary, hexadecimal or
 * decimal code. Style flags select the form and adjust the end column.
 */
using System;
using BelneVel.Krl2.Serialization;

namespace BelneVel.Krl2.ObjectModel
{
    public class ConstantCharacter : ConstantGeneric<char>
    {
        public ConstantCharacter(char value, CharacterOutputStyle style)
            : base(value)
        {
            Style = style;
        }

        /// <summary>
        /// Only the exact Char style has a fixed width of three columns (quote, character, quote).
        /// Any other style, including combined flags, uses the base end column.
        /// </summary>
        public override int EndColumn
        {
            get
            {
                if (Style == CharacterOutputStyle.Char)
                {
                    return Column + 3;
                }

                return base.EndColumn;
            }
        }

        #region IKrlNode Members

        public CharacterOutputStyle Style { get; set; }

        public override object Clone()
        {
            return new ConstantCharacter(Value, Style)
            {
                Line = this.Line,
                Column = this.Column,
                ParsedToLine = this.ParsedToLine,
                EndColumn = this.EndColumn
            };
        }

        #endregion IKrlNode Members

        #region IKrlTerm Members

        public override DataType GetDataType()
        {
            return BaseDataType.Char;
        }

        #endregion IKrlTerm Members

        #region IConstant Members

        public override string ToKrl(Version version, IndentationManager indentationManager)
        {
            // When several flags are set, Binary wins over Hex and Hex wins over Decimal. The Char
            // flag only adds surrounding double quotes to the binary and hex forms.
            if ((Style & CharacterOutputStyle.Binary) != 0)
            {
                if ((Style & CharacterOutputStyle.Char) != 0)
                {
                    // For example, 'A' (65) becomes 'B01000001'. Codes above 255 produce more than
                    // eight digits, because padding never truncates.
                    return "\"'B" + Convert.ToString(Value, 2).PadLeft(8, '0') + "'\"";
                }

                return "'B" + Convert.ToString(Value, 2).PadLeft(8, '0') + "'";
            }

            if ((Style & CharacterOutputStyle.Hex) != 0)
            {
                if ((Style & CharacterOutputStyle.Char) != 0)
                {
                    return String.Format("\"'H{0:X}'\"", (int)Value);
                }
                return String.Format("'H{0:X}'", (int)Value);
            }

            if ((Style & CharacterOutputStyle.Decimal) != 0)
            {
                // Decimal ignores the Char flag, so 'A' is written as 65.
                return String.Format("{0}", (int)Value);
            }

            return String.Format("\"{0}\"", Value);
        }

        #endregion IConstant Members
    }
}
