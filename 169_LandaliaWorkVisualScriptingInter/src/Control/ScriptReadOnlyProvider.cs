namespace Landalia.WorkVisual.Scripting.Interactive.Control;

using System.Collections.Generic;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

/// <summary>
/// Read-only provider that write protects part of the editor's document.
/// </summary>
internal class ScriptReadOnlyProvider : IReadOnlySectionProvider
{
    /// <summary> Initializes a new instance of the <see cref="ScriptReadOnlyProvider" /> class. </summary>
    public ScriptReadOnlyProvider()
    {
        // A start value of -1 protects nothing until the first free text moves the boundary.
        this.LastReadOnlyOffset = -1;
    }

    /// <summary> Gets or sets a value indicating whether whole document is read-only. </summary>
    public bool AllReadOnly { get; set; }

    /// <summary> Gets or sets last read-only offset. </summary>
    public int LastReadOnlyOffset { get; set; }

    /// <inheritdoc />
    public bool CanInsert(int offset)
    {
        if (this.AllReadOnly)
        {
            return false;
        }

        // Inserting exactly at the boundary is allowed, so typing directly after the prompt works.
        return offset >= this.LastReadOnlyOffset;
    }

    /// <inheritdoc />
    public IEnumerable<ISegment> GetDeletableSegments(ISegment segment)
    {
        if (this.AllReadOnly)
        {
            yield break;
        }

        // A deletion is allowed only if it starts at or after the boundary. A selection reaching
        // back into output deletes nothing.
        if (segment.Offset >= this.LastReadOnlyOffset)
        {
            yield return segment;
        }
    }
}
