/*
 * Code-behind for the assignment conflicts view; the constructor only loads its XAML content
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace BelneVel.KrcOnline.Deployment.View
{
    /// <summary>
    /// Interaction logic for AssignmentConflictsView.xaml
    /// </summary>
    public partial class AssignmentConflictsView : UserControl
    {
        public AssignmentConflictsView()
        {
            InitializeComponent();
        }
    }
}
