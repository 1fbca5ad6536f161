namespace BelneVel.Controls.IPAddressControl
{
    /// <summary>
    /// Defines a direction in the control
    /// </summary>
    internal enum Direction
    {
        /// <summary>
        /// Move or search forwards
        /// </summary>
        Forward,

        /// <summary>
        /// Move or search backwards
        /// </summary>
        Reverse
    }
}
