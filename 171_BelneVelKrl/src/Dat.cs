/*
 * Holds the ordered parts of a KRL data file and renders them as one text, joining each FilePart's
 * output through AppendWithNewlinesBetweenItems and adding a trailing newline in one of two cases.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace BelneVel.Krl
{
    public class Dat : KrlElement, IEnumerable<FilePart>
    {
        private readonly List<FilePart> items;

        public Dat()
        {
            items = new List<FilePart>();
        }

        public bool EndsWithNewline { get; set; }

        public void Add(FilePart item)
        {
            items.Add(item);
        }

        public IEnumerator<FilePart> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        /// <summary>
        /// Index must lie between 0 and the current count, as List.Insert requires; otherwise
        /// ArgumentOutOfRangeException is thrown.
        /// </summary>
        public void Insert(int index, FilePart item)
        {
            // The item is put at the given index.
            items.Insert(index,item);
        }

        public override string ToKrl(System.Version version, Serialization.IndentationCounter indentationCounter)
        {
            if (items.Count < 0)
            {
                return string.Empty;
            }

            var stringBuilder = new StringBuilder();

            stringBuilder.AppendWithNewlinesBetweenItems(items.Select(x => x.ToKrl(version, indentationCounter)));

            // LastOrDefault gives null for an empty list, which is not a FilePartComment, so an
            // empty Dat ends in a newline only when EndsWithNewline is set.
            if (items.LastOrDefault() is FilePartComment || EndsWithNewline)
            {
                stringBuilder.AppendLine();
            }
            return stringBuilder.ToString();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal void Clear()
        {
            items.Clear();
        }
    }
}
