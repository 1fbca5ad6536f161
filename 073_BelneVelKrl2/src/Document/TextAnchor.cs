namespace BelneVel.Krl2.Document
{
    /// <summary>
    /// A position in a <see cref="TextDocument"/> that moves with insertions and removals before it.
    /// </summary>
    public sealed class TextAnchor
    {
        internal TextAnchor(TextDocument document, int offset)
        {
            Document = document;
            Offset = offset;
        }

        public TextDocument Document { get; }

        public int Offset { get; internal set; }

        public AnchorMovementType MovementType { get; set; }
    }
}
