namespace BelneVel.Merge.UI
{
    /// <summary>
    /// How a selected tree item is highlighted.
    /// </summary>
    public enum MergeTreeSelectionStyle
    {
        /// <summary>Item selection is highlighted.</summary>
        Default,

        /// <summary>Only border is highlighted</summary>
        OnlyBorder,
    }
}
