namespace BelneVel.RuntimeTools.SafetyParameterViewer.SctlInfo
{
    /// <summary>
    /// Interaction logic for SctlInfoView.xaml
    /// </summary>
    public partial class SctlInfoView : SafetyParameterViewBase
    {
        public SctlInfoView()
        {
            // Loads the XAML markup; named elements exist only after this call.
            this.InitializeComponent();
        }
    }
}
