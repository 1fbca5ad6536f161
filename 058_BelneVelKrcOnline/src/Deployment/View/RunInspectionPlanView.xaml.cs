/*
 * Code-behind for the inspection plan view; the constructor only loads its XAML content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace BelneVel.KrcOnline.Deployment.View
{
    /// <summary>
    /// Interaction logic for RunInspectionPlanView.xaml
    /// </summary>
    public partial class RunInspectionPlanView : UserControl
    {
        public RunInspectionPlanView()
        {
            InitializeComponent();
        }
    }
}
