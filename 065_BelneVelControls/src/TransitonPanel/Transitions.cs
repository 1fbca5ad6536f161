namespace BelneVel.Controls.TransitonPanel
{
    /// <summary>
    /// Enumerates the available transitions
    /// </summary>
    public enum Transitions
    {
        /// <summary>
        /// Pages are switched without any animation.
        /// </summary>
        None = 0,
        Slide,
        Fade,
        DodgingLeft,
        // Name used by the robot exchange wizard: the pages slide in linearly.
        Linear = Slide
    }
}
