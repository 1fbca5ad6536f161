namespace BelneVel.Diagnostics.ImportExport
{
    using System.Windows.Controls;

    /// <summary>
    /// A page of the network capture wizard, bound to its PcapDumpViewModel.
    /// </summary>
    public partial class SuccessPage : UserControl
    {
        public SuccessPage()
        {
            InitializeComponent();
        }
    }
}
