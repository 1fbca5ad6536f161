namespace BelneVel.KrcOnline.UI
{
    /// <summary>
    /// Cards represents the option of the System State Configurator.
    /// </summary>
    public enum Card
    {
        /// <summary>
        /// No Card.
        /// </summary>
        None = 0,

        /// <summary>
        /// Select Target Cell.
        /// </summary>
        SelectTargetCell = 1,

        /// <summary>
        /// Connect to Controller.
        /// </summary>
        ConnectController = 2,

        /// <summary>
        /// Deployment Info Card.
        /// </summary>
        DeploymentInfoCard = 3,

        /// <summary>
        /// Generate Code.
        /// </summary>
        GenerateCode = 4,

        /// <summary>
        /// Synthese Code.
        /// </summary>
        ShowCode = 5,

        /// <summary>
        /// Activate Target Project.
        /// </summary>
        ActivateTargetProject = 6
    }
}
