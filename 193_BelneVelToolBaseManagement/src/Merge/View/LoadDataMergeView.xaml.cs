/*
 * Code-behind for the merge view, whose constructor only loads the markup-defined UI.
 */
using System.Windows.Controls;

namespace BelneVel.ToolBaseManagement.Merge.View
{
    public partial class LoadDataMergeView : UserControl
    {
        public LoadDataMergeView()
        {
            InitializeComponent();
        }
    }
}
