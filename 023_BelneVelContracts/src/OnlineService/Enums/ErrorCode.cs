namespace BelneVel.Contracts.OnlineService.Enums
{
    /// <summary>
    /// Error codes the controller's online services report in a fault's error info.
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// A project cannot be activated while the controller is in automatic external mode.
        /// </summary>
        NO_ACTIVATION_IN_AUT_EXT_MODE = 1,

        /// <summary>
        /// The user on the controller did not agree.
        /// </summary>
        CANCELED = 2,

        /// <summary>
        /// The user group on the controller may not change the mode in T1/T2.
        /// </summary>
        MODE_CHANGE_WITH_USER_GROUP_T1_T2_NOT_ALLOWED = 3,

        /// <summary>
        /// The active project is pinned; no installation is allowed.
        /// </summary>
        CONFIGURATION_PINNED = 4
    }
}
