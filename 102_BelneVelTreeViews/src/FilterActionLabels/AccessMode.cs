namespace BelneVel.TreeViews.FilterActionLabels
{
    using BelneVel.Atoms;

    /// <summary>
    /// The access right modes the tree filters look for.
    /// </summary>
    internal static class AccessMode
    {
        /// <summary>
        /// An access right that hides the object from everyone but its owner.
        /// </summary>
        public const AccessRightMode Private = AccessRightMode.DenyVisible;
    }
}
