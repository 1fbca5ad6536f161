namespace BelneVel.Controls.DragDrop
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Represents the mouse position relative to the drop target.
    /// </summary>
    public enum PositionOnTarget
    {
        /// <summary>
        /// Represents the mouse position bevore the actual item.
        /// </summary>
        BevoreItem = 0,

        /// <summary>
        /// Represents the mouse position onto the actual item.
        /// </summary>
        OntoItem,

        /// <summary>
        /// Represents the mouse position after the actual item.
        /// </summary>
        AfterItem,
        Undefined
    }
}
