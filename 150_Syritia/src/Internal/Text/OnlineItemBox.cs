/*
 * Holds a span of columns on one line with both ends inclusive: EndColumn is StartColumn + Width -
 * 1, so start 5 and width 3 end at 7, and setting EndColumn to 10 with start 5 makes the width 6.
 */
namespace Syritia.Internal.Text
{
    internal class OnlineItemBox
    {
        public OnlineItemBox(int startColumn, int line, int width)
        {
            this.StartColumn = startColumn;
            this.Line = line;
            this.Width = width;
        }

        public int StartColumn { get; set; }

        public int EndColumn
        {
            get
            {
                return this.StartColumn + this.Width - 1;
            }

            set
            {
                this.Width = value - this.StartColumn + 1;
            }
        }

        public int Line { get; set; }

        public int Width { get; set; }
    }
}
