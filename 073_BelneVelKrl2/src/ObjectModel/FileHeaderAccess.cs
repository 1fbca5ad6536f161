/*
 * Models the file header line that carries the access identifier. It is rendered as "&ACCESS" plus
 * the raw IdString, and Value exposes that same string read-only.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using System;
    using Contracts;

    internal class FileHeaderAccess : FileHeaderStatement, IKrlFileHeaderAccess
    {
        public override object Clone()
        {
            // The clone takes the identifier and the position fields. It has no child nodes to
            // reparent.
            return new FileHeaderAccess
            {
                IdString = this.IdString,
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
            visitor.VisitAccessHeader(this);
        }

        public override string ToKrl(IFormatterContext context)
        {
            // IdString is appended untrimmed. A null IdString yields "&ACCESS " with a trailing
            // space.
            return "&ACCESS " + this.IdString;
        }

        public string Value => this.IdString;

        public string IdString { get; set; }
    }
}
