namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Gets or set the axis position.
    /// </summary>
    public interface IAxisPosition
    {
        /// <summary>
        /// The adjustment position is held apart from the current axis position. Both can be set.
        /// </summary>
        double AdjustmentPosition { get; set; }
        double AxisPosition { get; set; }
    }
}
