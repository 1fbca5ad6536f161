/*
 * Code-behind for a WPF user control whose constructor only loads the content declared in its
 * XAML; it adds no behavior of its own.
 */
using System; // EventArgs, IDisposable
using System.Windows.Input; // ICommand

using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.Windows; // NotifyPropertyChanged


namespace BelneVel.ToolBaseManagement.View.Controls
{
    public partial class DisplayFrameControl : System.Windows.Controls.UserControl
    {
        public DisplayFrameControl()
        {
            InitializeComponent();
        }
    }
}
