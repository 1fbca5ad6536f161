namespace BelneVel.Controls.DragDrop
{
    /// <summary>
    /// Represents the different dropping capabilities of the drop mode target.
    /// </summary>
    public enum DropMode
    {
        /// <summary>
        /// Allows once item between the items or onto the item.
        /// </summary>
        BetweenAndOnto,

        /// <summary>
        /// Allows you to insert a new item between the needed items.
        /// </summary>
        OnlyBetween,

        /// <summary>
        /// Allows you to insert an iteam onto the needed item.
        /// </summary>
        OnlyOnto
    }
}
