using System.Windows.Controls;

namespace BelneVel.Diff.ContextMerge.Files.Views
{
    /// <summary>
    ///     Provides a merge view for file merge operations.
    /// </summary>
    public partial class FilesMergeView : UserControl
    {
        public FilesMergeView()
        {
            this.InitializeComponent();
        }
    }
}
