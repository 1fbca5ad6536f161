/*
 * Code-behind for a WPF user control that only loads its XAML layout through InitializeComponent.
 */
using System.Windows.Controls;

namespace BelneVel.FieldbusMerge.View
{
    /// <summary>
    /// Interaction logic for FieldbusConnectionsMergeView.xaml
    /// </summary>
    public partial class FieldbusConnectionsMergeView : UserControl
    {
        public FieldbusConnectionsMergeView()
        {
            InitializeComponent();

        }
    }
}
