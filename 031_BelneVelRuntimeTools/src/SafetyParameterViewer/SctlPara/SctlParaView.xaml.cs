namespace BelneVel.RuntimeTools.SafetyParameterViewer.SctlPara
{
    /// <summary>
    /// Interaction logic for SctlParaView.xaml
    /// </summary>
    public partial class SctlParaView : SafetyParameterViewBase
    {
        public SctlParaView()
        {
            // Loads the XAML markup; named elements exist only after this call.
            this.InitializeComponent();
        }
    }
}
