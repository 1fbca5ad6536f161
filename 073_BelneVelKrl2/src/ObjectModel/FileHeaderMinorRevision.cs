/*
 * Models the file header line that carries the minor revision number. It stores an unsigned number
 * and renders it as "&REL" followed by the decimal value.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using System;
    using Contracts;

    internal class FileHeaderMinorRevision : FileHeaderStatementCommented, IKrlFileHeaderMinorRevision
    {
        /// <summary>
        /// An unsigned type, so the revision can never be negative; an unset value reads as 0.
        /// </summary>
        public uint Value { get; set; }

        public override object Clone()
        {
            // The clone copies the number and position.
            return new FileHeaderMinorRevision
            {
                Value = this.Value,
                Line = this.Line,
                Column = this.Column,
                ParsedToLine = this.ParsedToLine,
                EndColumn = this.EndColumn
            };
        }

        public override void AcceptVisitor(IFilePartVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }
            visitor.VisitMinorRevisionHeader(this);
        }

        public override string ToKrl(IFormatterContext context)
        {
            // With Value 3 this produces "&REL 3".
            return $"&REL {this.Value}";
        }
    }
}
