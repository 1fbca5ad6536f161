namespace BelneVel.RuntimeTools.SafetyParameterViewer.SctlParaSg
{
    /// <summary>
    /// Interaction logic for SctlParaView.xaml
    /// </summary>
    public partial class SctlParaSgView : SafetyParameterViewBase
    {
        public SctlParaSgView()
        {
            this.InitializeComponent();
        }
    }
}
