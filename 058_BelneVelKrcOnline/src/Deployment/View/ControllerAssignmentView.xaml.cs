/*
 * Code-behind for the controller assignment view; the constructor only loads its XAML content
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace BelneVel.KrcOnline.Deployment.View
{
    /// <summary>
    /// Interaction logic for ControllerAssignmentView.xaml
    /// </summary>
    public partial class ControllerAssignmentView : UserControl
    {
        public ControllerAssignmentView()
        {
            InitializeComponent();
        }
    }
}
