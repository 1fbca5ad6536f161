using System.Windows;
using System.Windows.Controls;

namespace BelneVel.ToolBaseManagement.View.Controls
{
    /// <summary>
    /// Control for the LDC display.
    /// </summary>
    public partial class DisplayLdcControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// InitializeComponent loads the XAML layout; the control has no logic of its own beyond
        /// this.
        /// </summary>
        public DisplayLdcControl()
        {
            InitializeComponent();
        }
    }
}
