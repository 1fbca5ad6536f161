namespace BelneVel.Debugging.Grid
{
    /// <summary>
    /// Defines a item that can be removed from <see cref="VariableObserverGridView" />.
    /// </summary>
    public interface IDeletableItem
    {
        /// <summary>
        /// Removes the item.
        /// </summary>
        void Delete();
    }
}
