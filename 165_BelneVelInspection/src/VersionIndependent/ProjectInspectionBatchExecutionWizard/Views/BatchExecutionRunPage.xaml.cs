/*
 * Code-behind for the batch run page that only loads its XAML layout; shared page behavior comes
 * from ViewPageBase.
 */
namespace BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Views
{
    using BelneVel.Inspection.VersionIndependent.WizardCommon.Views.Pages;

    /// <summary>
    ///     Interaction logic for BatchExecutionRunPage.xaml
    /// </summary>
    public partial class BatchExecutionRunPage : ViewPageBase
    {
        public BatchExecutionRunPage()
        {
            this.InitializeComponent();
        }
    }
}
