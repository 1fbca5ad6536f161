/*
 * Writes an indented HALT statement followed by any attached comment, taking the indentation from
 * the counter passed in.
 */
using System;
using System.Linq;
using System.Text;


namespace BelneVel.Krl
{
    public class Halt : InstructionFlow
    {
        #region Methods (1)

        public override string ToKrl(Version version, Serialization.IndentationCounter indentationCounter)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(indentationCounter.GetIndentation());
            sb.Append("HALT");
            AppendCommentIfExisting(sb);
            return sb.ToString();
        }

        #endregion Methods
    }
}
