/*
 * Wizard page whose code-behind only loads its XAML markup, adding no behavior to ViewPageBase.
 */
namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Views.Pages {
    using System.Windows;
    using System.Windows.Controls;
    using Contracts.Views;
    using WizardCommon.Views.Pages;

    public partial class RunPage : ViewPageBase {
        public RunPage() {
            InitializeComponent();
        }
    }
}
