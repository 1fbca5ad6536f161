/*
 * Describes one block of a diff: its first display row, its kind and the lines on each side, with
 * helpers that indent the text and move the start row.
 */
namespace BelneVel.Diff.ContextMerge.Files.Comparer
{
    using System.Collections.Generic;
    using System.Linq;

    using JetBrains.Annotations;

    public class DiffDescription
    {
        /// <summary>
        /// Spaces per tab level used by ShiftTexts.
        /// </summary>
        private const int TabSpaces = 8;

        /// <summary>
        /// The lists are stored as given, not copied.
        /// </summary>
        public DiffDescription(int startIndex, TextLineDiffType textLineDiffType, IList<string> originalLines, IList<string> newLines)
        {
            this.StartIndex = startIndex;
            this.DiffType = textLineDiffType;
            this.OriginalLines = originalLines;
            this.NewLines = newLines;
        }

        public int StartIndex { get; private set; }

        [PublicAPI]
        internal TextLineDiffType DiffType { get; private set; }

        internal IList<string> NewLines { get; private set; }

        internal IList<string> OriginalLines { get; private set; }

        /// <summary>
        /// The type as seen from the other side: Deleted and Inserted swap, and every other type
        /// stays.
        /// </summary>
        internal TextLineDiffType ReversedDiffType
        {
            get
            {
                switch (this.DiffType)
                {
                    case TextLineDiffType.Deleted:
                        return TextLineDiffType.Inserted;
                    case TextLineDiffType.Inserted:
                        return TextLineDiffType.Deleted;
                    default:
                        return this.DiffType;
                }
            }
        }

        public void ShiftTexts(int tabs)
        {
            // A tabs value of 2 gives 16 spaces; a negative value makes Enumerable.Repeat throw.
            var tabsString = string.Concat(Enumerable.Repeat(" ", tabs * TabSpaces));
            for (var i = 0; i < this.NewLines.Count; i++)
            {
                // Lines are rewritten in place, so both lists must be writable.
                this.NewLines[i] = string.Format("{0}{1}", tabsString, this.NewLines[i]);
            }

            for (var i = 0; i < this.OriginalLines.Count; i++)
            {
                this.OriginalLines[i] = string.Format("{0}{1}", tabsString, this.OriginalLines[i]);
            }
        }

        /// <summary>
        /// Only this method and the constructor set StartIndex.
        /// </summary>
        public void SetStartIndex(int index)
        {
            this.StartIndex = index;
        }

        public static string GetHeaderFormatingText(string text)
        {
            // For example, "Main" becomes "[-] Main".
            return string.Format("[-] {0}", text);
        }

        /// <summary>
        /// The block types under the names the project merge editor uses.
        /// </summary>
        internal static class DiffTypeEnum
        {
            /// <summary>
            /// Surrounding lines that are the same on both sides: listed, but not counted or
            /// navigated as a difference.
            /// </summary>
            internal const TextLineDiffType AddLines = TextLineDiffType.Identical;
        }
    }
}
