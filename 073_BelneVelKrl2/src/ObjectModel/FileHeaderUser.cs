/*
 * Models the file header line that carries the user identifier. It is rendered as "&USER" plus the
 * raw IdString, with Value as a read-only alias.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using System;
    using Contracts;

    internal class FileHeaderUser : FileHeaderStatement, IKrlFileHeaderUser
    {
        public override object Clone()
        {
            // The clone copies the identifier and position only.
            return new FileHeaderUser {
                Line = this.Line,
                Column = this.Column,
                ParsedToLine = this.ParsedToLine,
                EndColumn = this.EndColumn,
                IdString = this.IdString
            };
        }

        public override void AcceptVisitor(IFilePartVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }
            visitor.VisitUserHeader(this);
        }

        public override string ToKrl(IFormatterContext context)
        {
            // IdString is not trimmed. A null value renders as "&USER " with a trailing space.
            return "&USER " + this.IdString;
        }

        public string Value => this.IdString;

        public string IdString { get; set; }
    }
}
