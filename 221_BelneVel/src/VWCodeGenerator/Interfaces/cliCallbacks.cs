namespace BelneVel.VWCodeGenerator.Interfaces
{
    /// <summary>
    /// Callback flags the inline form hands back to the editor after a field changed.
    /// </summary>
    public enum cliCallbacks
    {
        /// <summary>
        /// Nothing to do.
        /// </summary>
        clcNONE = CallbackFlags.GetNothing,

        /// <summary>
        /// The editor fetches the inline form again and redraws it.
        /// </summary>
        clcREFRESH_IL = CallbackFlags.GetIlf
    }
}
