/*
 * Renders a MOVE_EMI statement as KRL text: the keyword, the device name and file name expressions
 * separated by a space, then an optional FLT clause and an optional EXEC clause, in that order.
 * DeviceName and FileName are rendered without a null check, so both must be set before ToKrl.
 */
using System;
using System.Text;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class MoveEmi : Statement
    {
        public Expression DeviceName { get; set; }
        public Expression Exec { get; set; }
        public Expression FileName { get; set; }
        public Expression Filter { get; set; }
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var builder = new StringBuilder("MOVE_EMI ");

            builder.Append(DeviceName.ToKrl(version, indentationCounter));
            builder.Append(" ");
            builder.Append(FileName.ToKrl(version, indentationCounter));
            if (Filter != null)
            {
                builder.Append(" FLT ");
                builder.Append(Filter.ToKrl(version, indentationCounter));
            }
            if (Exec != null)
            {
                builder.Append(" EXEC ");
                builder.Append(Exec.ToKrl(version, indentationCounter));
            }

            return builder.ToString();
        }
    }
}
