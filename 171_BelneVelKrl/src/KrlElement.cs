/*
 * Base for every model element: it holds the owning Module, the parsed source position, and
 * conversion to KRL text. Subclasses implement the two-argument ToKrl; the shorter overloads and
 * ToString call it with a new Version and IndentationCounter. The comment helpers add ";comment"
 * only for elements that implement ICommentedItem and have a non-empty Comment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BelneVel.Krl
{
    public abstract class KrlElement
    {
        public bool HasModule { get { return Module != null; } }

        public Module Module { get; set; }

        /// <summary>
        /// Gets or sets the column, where the element starts in line <see cref="ParsedFromLine"/>.
        /// </summary>
        public virtual int ParsedFromColumn { get; set; }

        /// <summary>
        /// Gets or sets the line, where the element starts.
        /// </summary>
        public virtual int ParsedFromLine { get; set; }

        /// <summary>
        /// Gets or sets the line where the element ends.
        /// </summary>
        public virtual int ParsedToLine { get; set; }

        /// <summary>
        /// Values 1 and 2 give "1, 2"; an empty sequence gives "". The trim also removes trailing
        /// spaces or commas that come from the last value itself.
        /// </summary>
        protected string ToCommaSeparated<T>(IEnumerable<T> values, Func<T, string> transformation, bool spaceAfterComma = true)
        {
            var sb = new StringBuilder();
            foreach (T value in values)
            {
                sb.Append(transformation(value));
                sb.Append(spaceAfterComma ? ", " : ",");
            }
            return sb.ToString().TrimEnd(' ', ',');
        }

        public virtual string ToKrl()
        {
            return ToKrl(new Version(), new Serialization.IndentationCounter());
        }

        public override string ToString()
        {
            // Produces "<krl> (<type>:<from>-<to>)". Because it calls ToKrl, an element missing
            // required parts can throw here as well.
            return string.Format("{0} ({1}:{2}-{3})", ToKrl(new Version(), new Serialization.IndentationCounter()), GetType(), ParsedFromLine, ParsedToLine);
        }

        public abstract string ToKrl(Version version, Serialization.IndentationCounter indentationCounter);

        public string ToKrl(Version version)
        {
            return ToKrl(version, new Serialization.IndentationCounter());
        }

        protected void AppendCommentIfExisting(StringBuilder sb)
        {
            // Elements that do not implement ICommentedItem are left unchanged.
            var element = this as ICommentedItem;
            if (element != null)
            {
                if (String.IsNullOrEmpty(element.Comment) == false)
                {
                    sb.Append(";");
                    sb.Append(element.Comment);
                }
            }
        }

        protected string AppendCommentIfExisting(string krl)
        {
            var element = this as ICommentedItem;
            if (element != null)
            {
                if (String.IsNullOrEmpty(element.Comment) == false)
                {
                    // The comment is attached directly after the text with no space, for example
                    // "M1:;note".
                    krl = String.Format("{0};{1}", krl, element.Comment);
                }
            }
            return krl;
        }
    }
}
