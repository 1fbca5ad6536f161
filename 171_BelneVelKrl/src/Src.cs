/*
 * Holds the parts of a .src file in order and writes them back as text. Each part's output is
 * joined with line breaks, and a final line break is added when EndsWithNewline is set. The parts
 * live in a private list that Add fills and Clear empties.
 */
namespace BelneVel.Krl
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using Serialization;

    /// <summary>
    /// Represents a *.src file
    /// </summary>
    public class Src : KrlElement, IEnumerable<FilePart>
    {
        private readonly List<FilePart> items;

        public Src()
        {
            this.items = new List<FilePart>();
        }

        /// <summary>
        /// When true, ToKrl appends one line break after the last part.
        /// </summary>
        public bool EndsWithNewline { get; set; }

        public void Add(FilePart item)
        {
            this.items.Add(item);
        }

        public void Clear()
        {
            this.items.Clear();
        }

        public IEnumerator<FilePart> GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            if (this.items.Count < 0)
                return string.Empty;

            var sb = new StringBuilder();
            // Parts are written in the order in which they were added.
            sb.AppendWithNewlinesBetweenItems(this.items.Select(x => x.ToKrl(version, indentationCounter)));

            if (EndsWithNewline)
                sb.AppendLine();

            return sb.ToString();
        }

        /// <summary>
        /// The non-generic enumerator forwards to the generic one, so both walk the same list.
        /// </summary>
        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
