namespace BelneVel.Krl2.Document
{
    /// <summary>
    /// Describes how an anchor moves in relation to inserted text.
    /// </summary>
    public enum AnchorMovementType
    {
        /// <summary>
        /// An anchor with <c>Default</c> behaves like a start anchor
        /// for superordinated anchors, and like an end anchor for
        /// subordinated ones.
        /// </summary>
        Default,
        /// <summary>
        /// An anchor with <c>BeforeInsertion</c> will stay before text inserted
        /// at its position.
        /// </summary>
        BeforeInsertion,
        /// <summary>
        /// An anchor with <c>AfterInsertion</c> will stay after text inserted at
        /// its position. The caret (which is just a special type of anchor) uses this movement type
        /// to produce more intuitive end-user behavior: if you click between
        /// a insertion point, you expect your caret to stay before the text inserted
        /// due to auto-completion.
        /// </summary>
        AfterInsertion
    }
}
