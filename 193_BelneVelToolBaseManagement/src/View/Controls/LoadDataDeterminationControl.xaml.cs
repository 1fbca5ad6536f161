/*
 * Code-behind for a WPF user control with no logic beyond loading its XAML-declared content when
 * it is constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.ToolBaseManagement.View.Controls
{
    /// <summary>
    /// Interaction logic for LoadDataDeterminationControl.xaml
    /// </summary>
    public partial class LoadDataDeterminationControl : System.Windows.Controls.UserControl
    {
        public LoadDataDeterminationControl()
        {
            InitializeComponent();
        }
    }
}
