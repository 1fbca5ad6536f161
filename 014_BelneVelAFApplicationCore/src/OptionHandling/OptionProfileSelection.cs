namespace BelneVel.AFApplicationCore.OptionHandling
{
    using BelneVel.AFApplicationCore.Contracts;

    /// <summary>
    /// The outcome of the option profile selection at start. The profile can only be saved to the user
    /// configuration once the component framework (and with it the configuration service) is up.
    /// </summary>
    public class OptionProfileSelection
    {
        /// <summary>
        /// Gets or sets the selector that set the profile; null when option profiles are not used.
        /// </summary>
        public IOptionProfileSelector OptionProfileSelector { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the selected profile is written to the user configuration.
        /// False when the default profile was taken because the requested one was not found.
        /// </summary>
        public bool SaveConfiguredProfile { get; set; }

        /// <summary>
        /// Saves the active profile as the configured one, if requested.
        /// </summary>
        public void FinishProfileSelection()
        {
            if (SaveConfiguredProfile && OptionProfileSelector != null && TheApplication.ActiveProfile != null)
            {
                OptionProfileSelector.WriteProfileToConfig(TheApplication.ActiveProfile);
            }
        }
    }
}
