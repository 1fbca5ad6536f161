namespace BelneVel.Diagnostics.CellDiagnosticsControl
{
    using BelneVel.Common.ViewModel;

    /// <summary>
    /// The cell diagnosis editor: the diagnosis of each controller of the cell, one below the other.
    /// </summary>
    public partial class CellDiagnosticsView : WPFViewBase
    {
        public CellDiagnosticsView()
        {
            InitializeComponent();
        }
    }
}
