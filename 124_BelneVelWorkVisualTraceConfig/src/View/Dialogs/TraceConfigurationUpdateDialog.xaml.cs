/*
 * Code-behind for an informational dialog with a single OK handler that closes it with
 * DialogResult true.
 */
using System.Windows;
using BelneVel.Controls.DialogBase;

namespace BelneVel.WorkVisual.Trace.Config.View.Dialogs
{
    public partial class TraceConfigurationUpdateDialog : DialogBase
    {
        public TraceConfigurationUpdateDialog()
        {
            this.InitializeComponent();
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
