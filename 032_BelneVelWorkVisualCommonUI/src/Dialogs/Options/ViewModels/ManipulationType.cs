namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.ViewModels
{
    /// <summary>
    /// Provides the different manipulation types that can use the OptionsDialog
    /// </summary>
    public enum ManipulationType
    {
        /// <summary>
        /// Allows to change the location of the file that
        /// contains the model that shall be manipulated.
        /// </summary>
        FileManipulations,
        /// <summary>
        /// Allows to choose different OptionPages
        /// </summary>
        FileUpdate,
        /// <summary>
        /// Activation of an option on a device.
        /// </summary>
        Activation
    }
}
