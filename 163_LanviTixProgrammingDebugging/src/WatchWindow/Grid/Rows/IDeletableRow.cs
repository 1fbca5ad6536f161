namespace LanviTix.Programming.Debugging.WatchWindow.Grid.Rows
{
    /// <summary>
    /// Row of the watch grid that the user can remove.
    /// </summary>
    internal interface IDeletableRow
    {
        /// <summary>
        /// Deletes the monitor from the variable monitoring, removes the row including all sub-rows from the grid and re-builds the flat variable collection.
        /// </summary>
        void Delete();
    }
}
