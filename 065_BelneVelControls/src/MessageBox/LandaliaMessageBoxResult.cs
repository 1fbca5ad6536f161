namespace BelneVel.Controls.MessageBox
{
    /// <summary>
    /// Specifies which message box button is clicked by the user.
    /// </summary>
    /// <remarks>
    /// The Result enumeration defines the values that are returned
    /// by the Show method.
    ///
    /// To determine the dialog box result, compare the result of the Show method to
    /// the values of the Result enumeration. For example, when a user clicks the OK
    /// button, the Show method returns OK.
    /// </remarks>
    public enum LandaliaMessageBoxResult
    {
        /// <summary>
        /// No button result is set; as zero it is also the default of this enum. The values match
        /// the WPF MessageBoxResult numbers, which is why Yes jumps to 6 and No follows as 7.
        /// </summary>
        None = 0,

        /// <summary>
        /// The result value of the message box is OK.
        /// </summary>
        OK,

        /// <summary>
        /// The result value of the message box is Cancel.
        /// </summary>
        Cancel,

        /// <summary>
        /// The result value of the message box is Yes.
        /// </summary>
        Yes = 6,

        /// <summary>
        /// The result value of the message box is No.
        /// </summary>
        No,
        Ok = OK,
        Undefined = None
    }
}
