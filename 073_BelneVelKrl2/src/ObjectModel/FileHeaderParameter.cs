/*
 * Models a header parameter as a key/value pair. Name is a read-only alias of Key, and ToKrl trims
 * both parts before writing "&PARAM key = value".
 */
namespace BelneVel.Krl2.ObjectModel
{
    using System;
    using Contracts;

    internal class FileHeaderParameter : FileHeaderStatementCommented, IKrlFileHeaderParameter
    {
        public string Key { get; set; }

        /// <summary>
        /// Name reads Key for the header-parameter interface. Setting Key changes both.
        /// </summary>
        public string Name => this.Key;

        public string Value { get; set; }

        public override void AcceptVisitor(IFilePartVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }
            visitor.VisitParameterHeader(this);
        }

        public override object Clone()
        {
            return new FileHeaderParameter
            {
                Key = this.Key,
                Value = this.Value,
                Line = this.Line,
                Column = this.Column,
                ParsedToLine = this.ParsedToLine,
                EndColumn = this.EndColumn
            };
        }

        public override string ToKrl(IFormatterContext context)
        {
            // Both parts are trimmed, so Key " NAME " and Value " abc " give "&PARAM NAME = abc".
            // A null Key or Value throws here.
            return $"&PARAM {this.Key.Trim()} = {this.Value.Trim()}";
        }
    }
}
