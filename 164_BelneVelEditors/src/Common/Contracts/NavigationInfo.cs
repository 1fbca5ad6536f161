namespace BelneVel.Editors.Common.Contracts
{
    /// <summary>
    /// Where an opened editor puts its caret: 1-based line and column, and the length of the text
    /// selected from there (0: nothing selected).
    /// </summary>
    public class NavigationInfo
    {
        public NavigationInfo(int line, int column)
            : this(line, column, 0)
        {
        }

        public NavigationInfo(int line, int column, int length)
        {
            this.Line = line;
            this.Column = column;
            this.Lentgh = length;
        }

        /// <summary>
        /// 1-based line.
        /// </summary>
        public int Line { get; }

        /// <summary>
        /// 1-based column.
        /// </summary>
        public int Column { get; }

        /// <summary>
        /// Length of the text to select (the callers' spelling).
        /// </summary>
        public int Lentgh { get; }
    }
}
