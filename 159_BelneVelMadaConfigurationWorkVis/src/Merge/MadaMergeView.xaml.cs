/*
 * Code-behind for a WPF user control; its constructor only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge
{
    public partial class MadaMergeView : UserControl
    {
        public MadaMergeView()
        {
            InitializeComponent();
        }
    }
}
