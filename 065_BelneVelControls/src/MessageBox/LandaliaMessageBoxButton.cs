namespace BelneVel.Controls.MessageBox
{
    /// <summary>
    /// Defines which buttons should be displayed on a message box.
    /// </summary>
    public enum LandaliaMessageBoxButton
    {
        /// <summary>
        /// The message box displays an OK button.
        /// </summary>
        OK,

        /// <summary>
        /// The message box displays OK and Cancel buttons.
        /// </summary>
        OKCancel,

        /// <summary>
        /// The message box displays Yes, No, and Cancel buttons.
        /// </summary>
    YesNoCancel = 3,

        /// <summary>
        /// The message box displays Yes and No buttons.
        /// </summary>
    YesNo = 4,
        Ok = OK,
        OkCancel = OKCancel
    }
}
