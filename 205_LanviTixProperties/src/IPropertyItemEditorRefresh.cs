namespace LanviTix.Properties
{
    /// <summary>
    /// This interface provides the controling of refreshing the ui elements if the propertygrid was changed from a third party object.
    /// </summary>
    public interface IPropertyItemEditorRefresh
    {
        /// <summary>
        /// Refreshes the UI element.
        /// </summary>
        void Refresh();
    }
}
