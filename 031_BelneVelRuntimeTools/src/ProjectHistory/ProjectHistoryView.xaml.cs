/*
 * Code-behind for the project history view; its constructor only loads the component tree defined
 * in the XAML.
 */
using System.Windows.Controls;

namespace BelneVel.RuntimeTools.ProjectHistory
{
    /// <summary>
    /// Interaction logic for ProjectHistoryView.xaml
    /// </summary>
    public partial class ProjectHistoryView : UserControl
    {
        public ProjectHistoryView()
        {
            InitializeComponent();
        }
    }
}
