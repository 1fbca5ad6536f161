using System; // EventArgs, IDisposable
using System.Windows.Input; // ICommand

using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.Windows; // NotifyPropertyChanged

namespace BelneVel.ToolBaseManagement.View.Controls
{
    /// <summary>
    /// Control for the payload display.
    /// </summary>
    public partial class DisplayLoadControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Only loads the XAML layout; the payload values shown come through data binding.
        /// </summary>
        public DisplayLoadControl()
        {
            InitializeComponent();
        }
    }
}
