namespace Syritia.Fdt.Container
{
    /// <content>The node selected in a view of the project (the DTM tree, the I/O mapping window).</content>
    public partial class UiMenuManager
    {
        /// <summary>
        /// The node selected last; null for none.
        /// </summary>
        public IProjectNode SelectedNode { get; private set; }

        public void OnSelectionChanged(IProjectNode projectNode)
        {
            this.SelectedNode = projectNode;
        }
    }
}
