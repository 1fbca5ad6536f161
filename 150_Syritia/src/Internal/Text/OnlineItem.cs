/*
 * Wraps an online item descriptor with two boxes for laying out its inline value in the text: a
 * bounding box that includes padding, and a display box where the value itself starts. Both boxes
 * start from the descriptor's StartColumn, EndLine and Width. CalculateOnlineBoxPositions then
 * sets their columns. Items sort by end line and then end column, both in CompareTo and in the
 * comparison operators. ContainsLocation hit-tests against the bounding box.
 */
using System;
using Syritia.Online;

namespace Syritia.Internal.Text
{
    internal class OnlineItem: OnlineItemDescriptor, IComparable<OnlineItem>
    {
        private OnlineItemBox boundingBox;
        private OnlineItemBox displayBox;

        /// <summary>
        /// Padding is counted in characters. One leading character separates the value from the
        /// code before it.
        /// </summary>
        private const int leadingPaddingCharacters = 1;
        private const int trailingPaddingCharacters = 0;
        
        private bool forced;

        public OnlineItem(OnlineItemDescriptor descriptor)
            : base(descriptor)
        {
            this.displayBox = new OnlineItemBox(this.StartColumn, this.EndLine, this.Width);
            this.boundingBox = new OnlineItemBox(this.StartColumn, this.EndLine, this.Width);
        }

        public OnlineItemBox BoundingBox
        {
            get
            {
                return boundingBox;
            }
        }

        public OnlineItemBox DisplayBox
        {
            get
            {
                return displayBox;
            }
        }

        public bool Forced
        {
            get { return forced; }
            set { forced = value; }
        }

        /// <summary>
        /// Only the start columns and the bounding width change here; line and display width keep
        /// their constructor values. Example: startColumn 10 with Width 5 gives a bounding box at
        /// 10 with width 6, and a display box starting at 11.
        /// </summary>
        public void CalculateOnlineBoxPositions(int startColumn)
        {
            this.boundingBox.StartColumn = startColumn;
            this.boundingBox.Width = this.Width + leadingPaddingCharacters + trailingPaddingCharacters;

            this.displayBox.StartColumn = this.boundingBox.StartColumn + leadingPaddingCharacters;
        }

        /// <summary>
        /// Both operators use the same end-line-then-end-column order as CompareTo.
        /// </summary>
        public static bool operator >(OnlineItem left, OnlineItem right)
        {
            return left.EndLine == right.EndLine ? left.EndColumn > right.EndColumn : left.EndLine > right.EndLine;
        }

        public static bool operator <(OnlineItem left, OnlineItem right)
        {
            return left.EndLine == right.EndLine ? left.EndColumn < right.EndColumn : left.EndLine < right.EndLine;
        }

        public int CompareTo(OnlineItem? other)
        {
            if (other is null)
            {
                throw new ArgumentNullException(nameof(other));
            }
            return this.EndLine == other.EndLine ? this.EndColumn.CompareTo(other.EndColumn) : this.EndLine.CompareTo(other.EndLine);
        }

        internal bool ContainsLocation(int line, int col)
        {
            if (line != this.BoundingBox.Line) return false;
            if (col < this.BoundingBox.StartColumn) return false;
            if (col > this.BoundingBox.EndColumn) return false;
            return true;
        }
    }
}
