// Stand-in for the commercial data grid library (not served here): only the members this code calls.
namespace Infragistics.Windows.DataPresenter
{
    /// <summary>Settings of the tree view of a grid.</summary>
    public class TreeViewSettings
    {
        /// <summary>The field whose cells are indented by tree level.</summary>
        public string TreeFieldName { get; set; }
    }
}
