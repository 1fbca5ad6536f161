using System.Text;
using System.Xml.Serialization;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    /// <summary>
    /// Writes a CONST_VEL START or END statement inside a spline block.
    /// </summary>
    public class ConstVel : SplineEntry
    {
        public ConstVelType Type { get; set; }

        [XmlIgnore]
        public bool OnStart { get; set; }

        public ExpressionArithmetic PathExpression { get; set; }

        #region Overrides of KrlElement

        /// <summary>
        ///     Returns the KRL representation of this <see cref="KrlElement" />.
        ///     Furthermore the <paramref name="indentationCounter" /> is incremented.
        /// </summary>
        /// <param name="version"></param>
        /// <param name="indentationCounter">
        ///     A reference to the <see cref="IndentationCounter" />. This is required to ensure a proper
        ///     indentation in parallel blocks.
        /// </param>
        /// <returns></returns>
        public override string ToKrl(System.Version version, IndentationCounter indentationCounter)
        {
            var stringBuilder = new StringBuilder();
            // Every Type other than Start is written as END.
            stringBuilder.Append(string.Format("CONST_VEL {0} = ", Type==ConstVelType.Start?"START" : "END"));
            // PathExpression is required; a null here throws.
            stringBuilder.Append(PathExpression.ToKrl(version, indentationCounter));
            if (OnStart)
            {
                // ONSTART follows the path expression.
                stringBuilder.Append(" ONSTART");
            }
            AppendCommentIfExisting(stringBuilder);
            return stringBuilder.ToString();
        }

        #endregion
    }
}
