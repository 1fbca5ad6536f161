/*
 * Window that shows KRC groups in a grid sorted by device name and lets the user adjust or reset
 * their start indices. Adjusting opens AdjustSelectItemsIndex on the grid selection. Reset runs
 * ResetKrcStartIndexCommand only after the user confirms. Selecting a conflict entry selects its
 * conflicting groups in the grid. The window closes with a true DialogResult when the view model
 * reports a change to DoImport.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.PartialProjectHandler.IoOffset.Command;
using BelneVel.PartialProjectHandler.IoOffset.ConflictItem;
using BelneVel.PartialProjectHandler.IoOffset.KrcGroup;

namespace BelneVel.PartialProjectHandler.IoOffset
{
    public partial class OffsetControl
    {
        public OffsetControl(OffsetViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.PropertyChanged += OnViewModelOnPropertyChanged;
            signalGroupsDataGrid.Items.SortDescriptions.Add(new SortDescription(nameof(EditableIndexKrcGroupVm.DeviceNameForUi), ListSortDirection.Ascending));
        }

        private OffsetViewModel ViewModel => DataContext as OffsetViewModel;

        private static MessageBoxResult ShowDialogBox()
        {
            // Cancel is the default result, so only an explicit OK leads to a reset.
            return MessageBox.Show(
                BelneVel.PartialProjectHandler.Properties.Resources.OffsetControl_ResetSelectedItems_Text,
                BelneVel.PartialProjectHandler.Properties.Resources.OffsetControl_ResetSelectedItems_Header,
                MessageBoxButton.OKCancel,
                MessageBoxImage.Exclamation,
                MessageBoxResult.Cancel);
        }

        private void EditOffsetForSelectedItemsOnClick(object sender, RoutedEventArgs e)
        {
            var window = new AdjustSelectItemsIndex(ViewModel, signalGroupsDataGrid.SelectedItems.Cast<IKrcGroup>());
            window.ShowDialog();
        }

        private void MenuItemReset_OnClick(object sender, RoutedEventArgs e)
        {
            var selectedItems = signalGroupsDataGrid?.SelectedItems.Cast<IKrcGroup>();
            // The selection is turned into an array once, and an empty selection returns before
            // the prompt is shown.
            var krcGroups = selectedItems as IKrcGroup[] ?? selectedItems?.ToArray();
            if (krcGroups == null || !krcGroups.Any())
                return;

            var buttonTask = ShowDialogBox();
            if (buttonTask != MessageBoxResult.OK)
                return;

            var command = new ResetKrcStartIndexCommand(krcGroups);
            command.Execute(null);
        }

        private void OnViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // A DoImport change closes the window. The handler unsubscribes first so that later
            // changes in the view model do not reach a closed window.
            if (args.PropertyName == nameof(OffsetViewModel.DoImport))
            {
                DialogResult = true;
                ViewModel.PropertyChanged -= OnViewModelOnPropertyChanged;
                Close();
            }

        }

        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ListView listView && listView.SelectedItem != null)
            {
                var selectedItem = listView.SelectedItem as IConflictItem;
                // The grid selection is cleared first, so only the groups of the current conflict
                // stay selected. An entry that is not a conflict item just clears the selection.
                signalGroupsDataGrid.SelectedItems.Clear();
                if (selectedItem == null)
                    return;
                selectedItem.ConflictedGroups.ForEach(x =>
                {
                    foreach (var item in signalGroupsDataGrid.Items)
                    {
                        // A CompareTo result of 0 means identity here, so every grid row equal to
                        // a conflicted group gets selected.
                        if ((item as IKrcGroup)?.CompareTo(x) == 0)
                            signalGroupsDataGrid.SelectedItems.Add(item);
                    }
                });
            }
        }

        private void UIElement_OnLostFocus(object sender, RoutedEventArgs e)
        {
            // Clearing the selection on focus loss lets the same conflict entry be clicked again
            // and raise SelectionChanged.
            if (sender is ListView listView)
                listView.SelectedItem = null;
        }
    }
}
