namespace BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Views
{
    using WizardCommon.Views.Pages;

    /// <summary> Interaction logic for BatchExecutionConfigurationPage.xaml </summary>
    public partial class BatchExecutionConfigurationPage : ViewPageBase
    {
        /// <summary> Initializes a new instance of the <see cref="BatchExecutionConfigurationPage"/> class. </summary>
        public BatchExecutionConfigurationPage()
        {
            // This loads the XAML-defined layout of the page.
            this.InitializeComponent();
        }
    }
}
