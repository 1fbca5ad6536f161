using System;

namespace BelneVel.Editors.Krl.Folding
{
    /// <summary>
    /// Additional folding attributes for marking the fold to alter the display of folds
    /// </summary>
    [Flags]
    public enum FoldAttribute
    {
        /// <summary>
        /// Standard fold: Fold is shown in view - Fold block is highlighted in [Loop] views
        /// </summary>
        None = 0,

        /// <summary>
        /// Fold is hidden - Never shown in views
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// Expert Fold: Fold is shown in Expert view - Fold block is highlighted in [Miscellaneous] views
        /// </summary>
        Expert = 2,

        /// <summary>
        /// PUG-n00159456: Mark the first fold as parent fold
        /// </summary>
        Parentfold = 4,

        /// <summary>
        /// PUG-n00159456: Mark all subsequent folds as sub fold
        /// </summary>
        Subfold = 8
    }
}
