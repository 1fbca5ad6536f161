namespace BelneVel.Controls.IPAddressControl
{
    /// <summary>
    /// Defines a selection in the control
    /// </summary>
    internal enum Selection
    {
        /// <summary>
        /// No selection
        /// </summary>
        None,

        /// <summary>
        /// All selected
        /// </summary>
        All
    }
}
