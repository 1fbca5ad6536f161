namespace BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for BatchExecutionRunUserControl.xaml
    /// </summary>
    public partial class BatchExecutionRunUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BatchExecutionRunUserControl"/> class.
        /// </summary>
        public BatchExecutionRunUserControl()
        {
            // This loads the XAML-defined content of the control.
            this.InitializeComponent();
        }
    }
}
