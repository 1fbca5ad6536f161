/*
 * Writes a spline-block entry that carries only a comment, as a semicolon followed by the text.
 */
namespace BelneVel.Krl
{
    using System;
    using System.Text;

    using Serialization;

    public class SplEntryComment : SplineEntry
    {
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();
            // An empty or null Comment produces an empty string rather than a lone semicolon.
            if (!string.IsNullOrEmpty(Comment))
            {
                sb.Append(";");
                sb.Append(Comment);
            }

            return sb.ToString();
        }
    }
}
