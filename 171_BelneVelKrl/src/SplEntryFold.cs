/*
 * Writes the opening marker of a fold inside a spline block. Its text is stored in the inherited
 * Comment property through Value.
 */
namespace BelneVel.Krl
{
    using System;
    using System.Text;

    using Serialization;

    public class SplEntryFold : SplineEntry
    {
        public string Value
        {
            get { return Comment; }
            set { Comment = value; }
        }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();
            sb.Append(";FOLD");
            // With no Value the output is just ";FOLD"; otherwise one space separates the marker
            // from the text.
            if (!string.IsNullOrEmpty(Value))
            {
                sb.Append(" ");
                sb.Append(Value);
            }

            return sb.ToString();
        }
    }
}
