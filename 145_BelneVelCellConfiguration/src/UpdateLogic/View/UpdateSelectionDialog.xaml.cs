/*
 * WPF window that lists the projects offered for an update and reports the user's choice through
 * its dialog result. The constructor gives the view model this window as its View, so the model's
 * Confirm can close it. Double-clicking a list item stores that item's data as the selected
 * project and runs the confirm command.
 */
using System.Windows.Input;

using BelneVel.CellConfiguration.UpdateLogic.ViewModel;
using BelneVel.Contracts;
using System.Windows.Controls;
using System.Windows;

namespace BelneVel.CellConfiguration.UpdateLogic.View
{
    /// <summary>
    /// Interaction logic for UpdateSelectionDialog.xaml
    /// </summary>
    public partial class UpdateSelectionDialog : Window, IView
    {
        public UpdateSelectionDialog(UpdateSelectionViewModel updateSelectionViewModel)
        {
            this.InitializeComponent();

            updateSelectionViewModel.View = this;
            this.DataContext = updateSelectionViewModel;
        }

        /// <summary>
        /// Returns without action when the data context is not an UpdateSelectionViewModel or when
        /// the sender is not a ListBoxItem.
        /// </summary>
        private void OnItemDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var updateSelectionViewModel = this.DataContext as UpdateSelectionViewModel;
            if (updateSelectionViewModel == null)
            {
                return;
            }

            var clickedItem = sender as ListBoxItem;
            if (clickedItem != null)
            {
                object itemDataContext = clickedItem.DataContext;
                updateSelectionViewModel.SelectedProject = itemDataContext as ProjectInfo;
                // The window itself is passed as the parameter, and Confirm ignores it.
                updateSelectionViewModel.ConfirmUpdateCommand.Execute(this);
            }
        }

        #region IView Members

        /// <summary>
        /// WPF throws when DialogResult is set on a window that was not opened with ShowDialog, so
        /// this method relies on modal display. The result becomes the value that ShowDialog
        /// returns.
        /// </summary>
        public void Close(bool result)
        {
            this.DialogResult = result;
            this.Close();
        }

        #endregion
    }
}
