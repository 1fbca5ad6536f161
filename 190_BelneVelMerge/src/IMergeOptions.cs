namespace BelneVel.Merge
{
    /// <summary>
    /// Optional view features. Check each Supports* property before using the member it guards.
    /// </summary>
    public interface IMergeOptions
    {
        /// <summary>
        /// Gets a value indicating whether this instance supports <see cref="ShowOnlyChanges"/>.
        /// </summary>
        bool SupportsShowOnlyChanges { get; }

        /// <summary>
        /// Gets or sets a value indicating whether to show only changes.
        /// </summary>
        /// <value>
        /// <c>True</c> if only show changes; otherwise, <c>false</c>.
        /// </value>
        bool ShowOnlyChanges { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance supports SelectSource.
        /// </summary>
        bool SupportsSelectSource { get; }

        /// <summary>
        /// Gets a value indicating whether this instance supports SelectTarget.
        /// </summary>
        bool SupportsSelectTarget { get; }

        /// <summary>
        /// Selects the source item.
        /// </summary>
        void SelectSource();

        /// <summary>
        /// Selects the target item.
        /// </summary>
        void SelectTarget();
    }
}
