namespace LanviTix.ObjectStoreMagic.IntegrationHandlers
{
    /// <summary>
    /// This interface provides access to the selection service.
    /// </summary>
    public interface IAfSelectionHandler
    {
        /// <summary>
        /// Clears the selected entries.
        /// </summary>
        void ClearSelections();
    }
}
