namespace BelneVel.Common.Technology.Core
{
    /// <summary>
    /// Softkey positions used by the technologies.
    /// </summary>
    public static class KeyGroup
    {
        /// <summary>
        /// The softkey of the sync button in the operator header (see SyncButtonAddAction).
        /// </summary>
        public const int OperatorHeaderSync = 4;
    }
}
