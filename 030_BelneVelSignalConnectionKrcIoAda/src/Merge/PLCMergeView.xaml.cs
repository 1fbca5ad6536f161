/*
 * Code-behind for the PLC merge view; its constructor only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace BelneVel.SignalConnection.KrcIoAdapter.Merge
{
    /// <summary>
    /// Interaktionslogik für PLCMergeView.xaml
    /// </summary>
    public partial class PLCMergeView : UserControl
    {
        public PLCMergeView()
        {
            InitializeComponent();
        }
    }
}
