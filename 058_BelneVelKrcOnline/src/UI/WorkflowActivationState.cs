namespace BelneVel.KrcOnline.UI
{
    /// <summary>
    /// Represents the state of a workflow for activating code on the robot controller.
    /// </summary>
    public enum WorkflowActivationState
    {
        /// <summary>
        /// In start state, no activation procedure has been started at all.
        /// </summary>
        None,

        /// <summary>
        /// In progress state.
        /// </summary>
        Progress,

        /// <summary>
        /// In problem state.
        /// </summary>
        Problem,

        /// <summary>
        /// In rollback state.
        /// </summary>
        Rollback,

        /// <summary>
        /// Controller has got activated successfully.
        /// </summary>
        Activated
    }
}
