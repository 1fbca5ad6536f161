namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.Model
{
    /// <summary>
    /// A line neither purely horizontal nor vertical counts as Diagonal.
    /// </summary>
    public enum LineDirection
    {
        /// <summary>
        /// points in horizontal direction
        /// </summary>
        Horizontal,

        /// <summary>
        /// points in vertical direction
        /// </summary>
        Vertical,

        /// <summary>
        /// points in diagonal direction
        /// </summary>
        Diagonal
    }
}
