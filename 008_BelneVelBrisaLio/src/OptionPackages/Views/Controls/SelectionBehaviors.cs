namespace BelneVel.BrisaLio.OptionPackages.Views.Controls
{
    /// <summary>
    /// Specifies the selection behavior when the EditTextBox gains focus or the edit mode is enterd through the context menu.
    /// </summary>
    public enum SelectionBehaviors
    {
        /// <summary>
        /// The full text is selected.
        /// </summary>
        FullText,

        /// <summary>
        /// The filename without its extension is selected. The file extension remains unselected.
        /// </summary>
        FileName,

        /// <summary>
        /// No selection is performed.
        /// </summary>
        None
    }
}
