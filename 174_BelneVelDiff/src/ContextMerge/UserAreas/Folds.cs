namespace BelneVel.Diff.ContextMerge.UserAreas
{
    /// <summary>
    /// The get Folds Class.
    /// </summary>
    public static class Folds
    {
        /// <summary>
        /// The user decl fold.
        /// </summary>
        public const string USER_DECL = "USER DECL";
        /// <summary>
        /// The user globals fold.
        /// </summary>
        public const string USER_GLOBALS = "USER GLOBALS";
        /// <summary>
        /// The user init fold.
        /// </summary>
        public const string USER_INIT = "USER INIT";
        /// <summary>
        /// The user plc fold.
        /// </summary>
        public const string USER_PLC = "USER PLC";
        /// <summary>
        /// The user subroutine fold.
        /// </summary>
        public const string USER_SUBROUTINE = "USER SUBROUTINE";
    }
}
