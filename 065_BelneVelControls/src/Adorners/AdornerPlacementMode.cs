namespace BelneVel.Controls.Adorners
{
    /// <summary>
    /// The location, where the adorner is placed on the canvas.
    /// </summary>
    public enum AdornerPlacementMode
    {
        /// <summary>
        /// The center of the adorner is placed in the center of the canvas.
        /// </summary>
        Center = 0,

        /// <summary>
        /// The top of the adorner is placed in the top of the canvas.
        /// </summary>
        Top,

        /// <summary>
        /// The bottom of the adorner is placed in the bottom of the canvas.
        /// </summary>
        Bottom
    }
}
