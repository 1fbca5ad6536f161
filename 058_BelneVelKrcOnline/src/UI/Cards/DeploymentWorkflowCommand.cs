namespace BelneVel.KrcOnline.UI.Cards
{
    /// <summary>
    /// Defines Commands for the DeploymentWorkFlow.
    /// </summary>
    public enum DeploymentWorkflowCommand
    {
        /// <summary>
        /// Execute Next -> finish the actual card and go to the next.
        /// </summary>
        Next = 0,

        /// <summary>
        /// Execute a break from the workflow.
        /// </summary>
        Cancel,

        /// <summary>
        /// Executes Change Cell.
        /// </summary>
        ChangeCell,

        /// <summary>
        /// Execute a Change -> Change the actual mapping.
        /// </summary>
        ChangeMapping,

        /// <summary>
        /// Execute an activation.
        /// </summary>
        Activate,

        /// <summary>
        /// In deployment summary card, perform show code generated^. 
        /// </summary>
        Show,

        /// <summary>
        /// Finish the workflow.
        /// </summary>
        Finish
    }
}
