namespace BelneVel.Merge
{
    /// <summary>
    /// The Can* properties tell whether a filter is available, and the Show* properties hold its
    /// current state, one pair per MergeAction.
    /// </summary>
    public interface IMergeFilters
    {
        /// <summary>
        /// Gets a value indicating whether filtering to <see cref="MergeAction.None"/> is available.
        /// </summary>
        bool CanShowNone { get; }

        /// <summary>
        /// Gets a value indicating whether filtering to <see cref="MergeAction.Change"/> is available.
        /// </summary>
        bool CanShowChange { get; }

        /// <summary>
        /// Gets a value indicating whether filtering to <see cref="MergeAction.Add"/> is available.
        /// </summary>
        bool CanShowAdd { get; }

        /// <summary>
        /// Gets a value indicating whether filtering to <see cref="MergeAction.Delete"/> is available.
        /// </summary>
        bool CanShowDelete { get; }

        /// <summary>
        /// Gets or sets a value indicating whether to show <see cref="MergeAction.None"/>.
        /// </summary>
        bool ShowNone { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show <see cref="MergeAction.Change"/>.
        /// </summary>
        bool ShowChange { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show <see cref="MergeAction.Add"/>.
        /// </summary>
        bool ShowAdd { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show <see cref="MergeAction.Delete"/>.
        /// </summary>
        bool ShowDelete { get; set; }
    }
}
