using ICSharpCode.AvalonEdit.Document;

namespace BelneVel.Editors.Common
{
    /// <summary>
    /// A segment counts as folded only while FoldingLength is positive; zero or negative means
    /// unfolded.
    /// </summary>
    internal class SwapSegment : TextSegment, ISwapSegment
    {
        /// <summary>
        ///     Gibt an, ob das Segment gefaltet ist.
        /// </summary>
        public bool IsFolded => FoldingLength > 0;

        /// <summary>
        ///     Gibt an, ob das Segment die letzte Zeile enthält.
        /// </summary>
        public bool ContainsLastLine { get; set; }

        public int FoldingLength { get; set; }
    }
}
