// Stand-in for the Syncfusion WinForms edit control (commercial, not served here): only the members this code calls.
using System.Text.RegularExpressions;
using Syncfusion.Windows.Forms.Edit.Utils;

namespace Syncfusion.Windows.Forms.Edit.Implementation
{
    /// <summary>
    /// The caret of a view.
    /// </summary>
    public class CursorManager
    {
        private readonly FileEditControl view;

        internal CursorManager(FileEditControl view)
        {
            this.view = view;
        }

        public CoordinatePoint CursorPhysicalCoordinates => this.view.Parser.GetCoordinatePoint(this.view.CaretLine, this.view.CaretColumn);
    }

    /// <summary>
    /// A selected range; Start and Top are its first place, End and Bottom the place after it.
    /// </summary>
    public class EditSelection
    {
        internal EditSelection(CoordinatePoint start, CoordinatePoint end)
        {
            this.Start = start;
            this.End = end;
        }

        public CoordinatePoint Start { get; }

        public CoordinatePoint End { get; }

        public CoordinatePoint Top => this.Start;

        public CoordinatePoint Bottom => this.End;
    }

    /// <summary>
    /// A match of a text search with the range it covers.
    /// </summary>
    public class FindResult
    {
        public static readonly FindResult Empty = new FindResult(null, 0, 0, 0, 0);

        internal FindResult(Match result, int startLine, int startColumn, int endLine, int endColumn)
        {
            this.Result = result;
            this.StartLine = startLine;
            this.StartColumn = startColumn;
            this.EndLine = endLine;
            this.EndColumn = endColumn;
        }

        public bool IsEmpty => this.Result == null;

        public Match Result { get; }

        internal int StartLine { get; }

        internal int StartColumn { get; }

        internal int EndLine { get; }

        internal int EndColumn { get; }
    }
}
