namespace BelneVel.Diagnostics.EtherCatDiagnosis
{
    using System.Windows.Controls;

    /// <summary>
    /// The fieldbus diagnosis editor: the controller choice above the diagnosis of the chosen controller.
    /// </summary>
    public partial class DiagnosisView : UserControl
    {
        public DiagnosisView()
        {
            InitializeComponent();
        }
    }
}
