namespace BelneVel.DraraNor.InlineForms.Helper
{
    /// <summary>
    /// Constants of the VW KRL folds.
    /// </summary>
    public static class VwKrlConstants
    {
        /// <summary>
        /// Line offsets below the cursor at which <see cref="FoldHelper.InsertAsChild"/> puts a
        /// new fold.
        /// </summary>
        public static class FoldAttribute
        {
            /// <summary>Next to the fold at the cursor, as a sibling.</summary>
            public const int Siblings = 1;

            /// <summary>A new step: directly below the start line of the open parent fold.</summary>
            public const int NewStep = 2;
        }
    }
}
