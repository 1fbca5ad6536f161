namespace BelneVel.Editors.Common.Sidebars.IconBar
{
    /// <summary>
    ///     Defines how an anchor is moved if a text insertion occurs at the anchor's position.
    /// </summary>
    public enum AnchorMovementType
    {
        /// <summary>
        ///     The anchor stays before the inserted text.
        /// </summary>
        Default,

        /// <summary>
        ///     The anchor sticks to the inserted text, and will be after the inserted text.
        /// </summary>
        BeforeInsertion,

        /// <summary>
        ///     The anchor will be before the inserted text.
        /// </summary>
        AfterInsertion
    }
}
