namespace Landalia.TechnologyCore
{
    /// <summary>
    /// A code generator of a motion that can be synchronised with the motions of other robots.
    /// </summary>
    public interface IMotionSync
    {
        /// <summary>Gets or sets the motion synchronisation, or null.</summary>
        MotionSync MotionSync { get; set; }
    }
}
