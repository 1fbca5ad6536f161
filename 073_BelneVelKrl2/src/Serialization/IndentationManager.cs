/*
 * Tracks the current indentation depth during serialization and turns it into leading spaces. It
 * also decides, per statement, whether empty lines are indented.
 */
using System.Diagnostics;
using System.Text;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Serialization
{
    public class IndentationManager
    {
        /// <summary>
        /// The default width is three spaces per level.
        /// </summary>
        [DebuggerStepThrough]
        public IndentationManager()
            : this(3)
        {
        }

        [DebuggerStepThrough]
        public IndentationManager(int indentSize)
        {
            IndentSize = indentSize;
        }

        public int Count { get; private set; }

        public bool IndentComments { get; set; }

        public bool IndentEmptyLines { get; set; }

        public int IndentSize { get; set; }

        /// <summary>
        /// The depth never drops below zero, so an extra Down is ignored.
        /// </summary>
        public void Down()
        {
            if (Count > 0)
            {
                Count--;
            }
        }

        /// <summary>
        /// Produces Count times IndentSize spaces. For example, depth 2 with size 3 gives six
        /// spaces, and depth 0 gives an empty string.
        /// </summary>
        public string GetIndentation()
        {
            var result = new StringBuilder();

            for (var i = 0; i < Count; i++)
            {
                for (var j = 0; j < IndentSize; j++)
                {
                    result.Append(" ");
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Every statement except an EmptyLine is indented. An EmptyLine is indented when it
        /// carries a comment and IndentComments is on, or whenever IndentEmptyLines is on.
        /// </summary>
        public bool IndentRequired(IKrlStatement statement)
        {
            var line = statement as EmptyLine;
            if (line != null)
            {
                if ((line.CommentElement != null) && IndentComments)
                {
                    return true;
                }

                if (IndentEmptyLines)
                {
                    return true;
                }

                return false;
            }

            return true;
        }

        public void Up()
        {
            Count++;
        }
    }
}
