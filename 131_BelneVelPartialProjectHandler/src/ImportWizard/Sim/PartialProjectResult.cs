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
        Error = 99,

        /// <summary>
        /// The user cancelled the import.
        /// </summary>
        Cancel = 100,

        // Names of the fieldbus add-in (040).
        OK = Ok,
        Unsupported = NotSupported
    }
}
