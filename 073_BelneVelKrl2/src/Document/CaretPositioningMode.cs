namespace BelneVel.Krl2.Document
{
    /// <summary>
    /// Describes how the caret is positioned when moving over text.
    /// </summary>
    public enum CaretPositioningMode
    {
        /// <summary>
        /// Normal is the first member, so a default value selects it.
        /// </summary>
        Normal,
        WordBorder,
        WordStart,
        WordStartOrSymbol,
        WordBorderOrSymbol,
        EveryCodepoint
    }
}
