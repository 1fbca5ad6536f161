namespace BelneVel.Controls.IPAddressControl
{
    /// <summary>
    /// Defines the actions that can be performed on the control
    /// </summary>
    internal enum Action
    {
        /// <summary>
        /// No action
        /// </summary>
        None,

        /// <summary>
        /// Remove the digit before/after the cursor
        /// </summary>
        Trim,

        /// <summary>
        /// Move to the beginning of the current text field
        /// </summary>
        Home,

        /// <summary>
        /// Move to the end of the current text field
        /// </summary>
        End
    }
}
