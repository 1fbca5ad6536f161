namespace BelneVel.PartialProjectHandler.ImportWizard.Sim
{
    /// <summary>
    /// Outcome of an automated partial project import.
    /// </summary>
    public enum PartialProjectResult
    {
        Ok,
        NotSupported,
        ControllerNotActivated,
        /// <summary>
        /// Error is given an explicit value of 99, apart from the other results.
        /// </summary>
        Error = 99
    }
}
