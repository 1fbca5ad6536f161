/*
 * An AvalonEdit segment that also reports whether it is folded, its folding length and whether it
 * contains the last line.
 */
using ICSharpCode.AvalonEdit.Document;

namespace BelneVel.Editors.Common
{
    internal interface ISwapSegment : ISegment
    {
        bool IsFolded { get; }

        bool ContainsLastLine { get; }

        int FoldingLength { get; }
    }
}
