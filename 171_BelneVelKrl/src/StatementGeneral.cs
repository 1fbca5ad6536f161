/*
 * Keeps a statement as raw text in Stuff and writes it back with its comment appended, if there is
 * one.
 */
namespace BelneVel.Krl
{
    using System;
    using Serialization;
    public class StatementGeneral : Statement
    {
        public string Stuff { get; set; }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            return AppendCommentIfExisting(Stuff);
        }
    }
}
