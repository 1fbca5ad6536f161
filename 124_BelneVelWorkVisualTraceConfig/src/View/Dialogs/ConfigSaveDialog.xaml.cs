/*
 * Code-behind for a save-configuration dialog whose buttons close it with a result: Cancel gives
 * false, while Save and Discard both give true, so the result alone does not tell those two apart.
 * Key presses also flag the view model as edited by hand.
 */
using System.Windows;
using System.Windows.Input;
using BelneVel.Controls.DialogBase;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ConfigSaverDialog;


namespace BelneVel.WorkVisual.Trace.Config.View.Dialogs
{
    public partial class ConfigSaveDialog : DialogBase
    {
        public ConfigSaveDialog()
        {
            InitializeComponent();
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void DiscardButtonClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        /// <summary>
        /// Any key other than the four arrow keys marks the view model as manually edited; the
        /// arrow keys are treated as navigation and ignored.
        /// </summary>
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Left || e.Key == Key.Up || e.Key == Key.Right || e.Key == Key.Down)
            {
                return;
            }

            // The flag is set only when the DataContext is a ConfigSaveDialogViewModel, so any
            // other DataContext is left unchanged.
            var dataContext = this.DataContext as ConfigSaveDialogViewModel;
            if (dataContext != null)
            {
                dataContext.IsManipulatedManually = true;
            }
        }

        private void SaveButtonClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
