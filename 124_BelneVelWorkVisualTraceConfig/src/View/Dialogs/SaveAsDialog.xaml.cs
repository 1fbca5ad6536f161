/*
 * Code-behind for a save-as dialog whose two buttons close it, Save with DialogResult true and
 * Cancel with false.
 */
using System.Windows;
using BelneVel.Controls.DialogBase;

namespace BelneVel.WorkVisual.Trace.Config.View.Dialogs
{
    public partial class SaveAsDialog : DialogBase
    {
        public SaveAsDialog()
        {
            this.InitializeComponent();
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window that was opened with ShowDialog.
            this.DialogResult = false;
        }

        private void SaveButtonClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
