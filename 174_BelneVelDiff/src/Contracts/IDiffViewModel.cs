namespace BelneVel.Diff.Contracts
{
    /// <summary>
    /// The interface for a diff viewmodel.
    /// </summary>
    public interface IDiffViewModel
    {
        /// <summary>
        /// Gets or sets the merge tool tip.
        /// </summary>
        /// <value>
        /// The merge tool tip.
        /// </value>
        string? MergeToolTip { get; set; }

        /// <summary>
        /// Gets or sets if an icon should be shown.
        /// </summary>
        /// <value>
        /// True if an icon should be shown.
        /// </value>
        bool ShowIcon { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has merge errors.
        /// </summary>
        /// <value>
        /// True if this instance has merge errors.
        /// </value>
        bool HasMergeErrors { get; set; }
    }
}
