namespace BelneVel.Krl
{
    using System;
    using System.Text;

    using Serialization;

    public class StopWhen : SplineEntry
    {
        /// <summary>
        /// Gets or sets the OnStart indicator
        /// </summary>
        public bool OnStart { get; set; }

        /// <summary>
        /// Gets or sets the path that is checked for
        /// </summary>
        public ExpressionArithmetic PathExpression { get; set; }

        /// <summary>
        /// Gets or sets the condition that is checked
        /// </summary>
        public Expression Condition { get; set; }
                
        /// <summary>
        /// PathExpression and Condition must be set, or serialization throws. ONSTART goes between
        /// the path and IF.
        /// </summary>
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();
            sb.Append("STOP WHEN PATH = ");
            sb.Append(PathExpression.ToKrl(version, indentationCounter));
            if (OnStart)
                sb.Append(" ONSTART");
            sb.Append(" IF ");
            sb.Append(Condition.ToKrl(version, indentationCounter));

            AppendCommentIfExisting(sb);
            return sb.ToString();
        }
    }
}
