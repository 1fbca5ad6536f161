namespace Landalia.WorkVisual.Scripting.Interactive.Control;

using System;
using System.Collections.Generic;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

/// <summary>
/// Colors whole lines of free text (output, messages) by the patch stored for their line number.
/// </summary>
internal class DocumentLinePatcher : DocumentColorizingTransformer
{
    /// <summary> Gets the patch of each free text line, by one-based line number. </summary>
    public Dictionary<int, Action<VisualLineElement>> PatchedLines { get; } = new Dictionary<int, Action<VisualLineElement>>();

    /// <summary> Forgets all patches. </summary>
    public void Clear()
    {
        this.PatchedLines.Clear();
    }

    /// <inheritdoc />
    protected override void ColorizeLine(DocumentLine line)
    {
        if (line.Length > 0 && this.PatchedLines.TryGetValue(line.LineNumber, out var patch))
        {
            this.ChangeLinePart(line.Offset, line.EndOffset, patch);
        }
    }
}
