/*
 * Code-behind for a user control whose content comes wholly from its XAML.
 */
using System.Windows.Controls;

namespace BelneVel.Controls.FileInfo
{
    public partial class DialogHeaderControl : UserControl
    {
        public DialogHeaderControl()
        {
            InitializeComponent();
        }
    }
}
