/*
 * Represents a REPEAT loop whose body is held in the base statement list and closed by an Until
 * element. It reports its line span through ISpanLines: the span starts at the loop's own parse
 * line and ends at the Until's line.
 */
using System;
using System.Linq;
using System.Text;
using BelneVel.Krl.Interfaces;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class Repeat : InstructionFlowHoldingStatements, ISpanLines
    {
        public KrlElement EndElement
        {
            get { return Until; }
        }
        public int EndLine
        {
            // -1 marks a loop that has no Until attached.
            get { return Until == null ? -1 : Until.ParsedFromLine; }
        }
        public KrlElement StartElement
        {
            get { return this; }
        }
        public int StartLine
        {
            get { return ParsedFromLine; }
        }
        public Until Until { get; internal set; }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var builder = new StringBuilder();
            builder.AppendLine("REPEAT");
            // Body statements are joined by newlines, and the AppendLine that follows puts the
            // UNTIL part on its own line.
            builder.AppendWithNewlinesBetweenItems(Statements.Select(s => s.ToKrl(version, indentationCounter)));
            builder.AppendLine();
            builder.Append(Until.ToKrl(version, indentationCounter));
            return builder.ToString();
        }
    }
}
