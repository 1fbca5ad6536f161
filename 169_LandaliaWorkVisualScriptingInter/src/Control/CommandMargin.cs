namespace Landalia.WorkVisual.Scripting.Interactive.Control;

using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Editing;

/// <summary>
/// Left margin showing the prompt character on script lines and a mark on lines being executed.
/// </summary>
internal class CommandMargin : AbstractMargin
{
    private const double MarginWidth = 14;

    private int executingFrom = -1;
    private int executingTo = -1;

    /// <summary> Gets the kind of each line, by one-based line number. </summary>
    public Dictionary<int, CommandMarginType> CommandMarginLines { get; } = new Dictionary<int, CommandMarginType>();

    /// <summary> Forgets all line kinds. </summary>
    public void Clear()
    {
        this.CommandMarginLines.Clear();
        this.ClearExecuting();
    }

    /// <summary> Marks the lines from <paramref name="fromLine"/> to <paramref name="toLine"/> as executing. </summary>
    public void SetExecutingLines(int fromLine, int toLine)
    {
        this.executingFrom = fromLine;
        this.executingTo = toLine;
        this.InvalidateVisual();
    }

    /// <summary> Removes the executing mark. </summary>
    public void ClearExecuting()
    {
        this.executingFrom = -1;
        this.executingTo = -1;
        this.InvalidateVisual();
    }

    /// <summary> Gets the character shown before a line: '>' on a prompt, '*' while executing, '.' on continued input. </summary>
    internal string GetMarginText(int lineNumber)
    {
        if (lineNumber >= this.executingFrom && lineNumber <= this.executingTo)
        {
            return "*";
        }

        if (this.CommandMarginLines.TryGetValue(lineNumber, out var type))
        {
            return type == CommandMarginType.ScriptStart ? ">" : string.Empty;
        }

        return ".";
    }

    /// <inheritdoc />
    protected override Size MeasureOverride(Size availableSize)
    {
        return new Size(MarginWidth, 0);
    }

    /// <inheritdoc />
    protected override void OnRender(DrawingContext drawingContext)
    {
        var textView = this.TextView;

        if (textView == null || !textView.VisualLinesValid)
        {
            return;
        }

        var typeface = new Typeface("Consolas");

        foreach (var line in textView.VisualLines)
        {
            var text = this.GetMarginText(line.FirstDocumentLine.LineNumber);

            if (text.Length == 0)
            {
                continue;
            }

            var formatted = new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, 12, Brushes.Gray);
            var y = line.VisualTop - textView.VerticalOffset;
            drawingContext.DrawText(formatted, new Point(2, y));
        }
    }
}
