/*
 * User control whose code-behind only loads its XAML-defined content through InitializeComponent.
 */
namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Views.Pages {
    using System.Windows.Controls;

    public partial class RunInspectionPlanUserControl : UserControl {
        public RunInspectionPlanUserControl() {
            InitializeComponent();
        }
    }
}
