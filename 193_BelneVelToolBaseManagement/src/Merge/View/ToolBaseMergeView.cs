using System.Windows.Controls;
using System.Windows.Data;

namespace BelneVel.ToolBaseManagement.Merge.View
{
    /// <summary>
    /// Shows the tool and base merge tree of a <see cref="ViewModel.ToolBaseMergeViewModel"/>.
    /// </summary>
    public class ToolBaseMergeView : UserControl
    {
        public ToolBaseMergeView()
        {
            var tree = new TreeView();
            tree.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("MergeTree.Children"));
            Content = tree;
        }
    }
}
