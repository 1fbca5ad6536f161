namespace Syritia.Fdt.Container
{
    /// <content>The node whose menu the user interface shows.</content>
    public partial interface IUiMenuManager
    {
        /// <summary>
        /// Tells the menu manager that another node is selected, so its menu is the one of that node.
        /// </summary>
        /// <param name="projectNode">The node selected, or null.</param>
        void OnSelectionChanged(IProjectNode projectNode);
    }
}
