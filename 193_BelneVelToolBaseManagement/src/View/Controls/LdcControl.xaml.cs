/*
 * Code-behind for a WPF user control that only loads its XAML-declared content in its constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.ToolBaseManagement.View.Controls
{
    /// <summary>
    /// Interaction logic for LdcControl.xaml
    /// </summary>
    public partial class LdcControl : System.Windows.Controls.UserControl
    {
        public LdcControl()
        {
            InitializeComponent();
        }
    }
}
