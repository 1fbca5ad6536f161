namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.Enums
{
    /// <summary>
    /// Maps the button names to the result values.
    /// </summary>
    public enum OptionProfileCreationButton
    {
        /// <summary>
        /// Corresponds to the restart button (result value == true)
        /// </summary>
        RestartButton = 0,

        /// <summary>
        /// Corresponds to the close button (result value == false)
        /// </summary>
        CloseButton = 1,

        /// <summary>
        /// Corresponds to the clicking x-button (result value == null)
        /// </summary>
        XButton = 2
    }
}
