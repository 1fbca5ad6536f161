namespace BelneVel.Controls.CheckBox
{
    /// <summary>
    /// The direction that the arrow of the checkbox points.
    /// </summary>
    public enum ArrowDirection
    {
        /// <summary>
        /// The arrow points from left to right.
        /// </summary>
        LeftToRight,
        /// <summary>
        /// The arrow points from right to left.
        /// </summary>
        RightToLeft
    }
}
