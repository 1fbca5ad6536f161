/*
 * Code-behind for the diagnosis control. It keeps the tab control on a visible tab and forwards
 * tree and master selections to the view model in DataContext. The Logs tab is selected on start.
 * When a tab is hidden or a tree item is chosen, the current tab is kept if it is still visible;
 * otherwise the first visible tab in item order is selected.
 */
using System.Windows;
using System.Windows.Controls;
using BelneVel.DiagnosisData;
using BelneVel.DiagnosisUi.ViewModel;

namespace BelneVel.DiagnosisUi.View
{
    /// <summary>
    /// Interaktionslogik für DiagnosisControlView.xaml
    /// </summary>
    public partial class DiagnosisControlView : UserControl
    {
        public DiagnosisControlView()
        {
            InitializeComponent();
            tabControl.SelectedItem = tabItemLogs;
        }
        private void SelectTabErrors(object sender, RoutedEventArgs e)
        {
            // Switches only when the errors tab can actually be shown and used.
            if (this.tabControl.IsVisible && this.tabErrors.IsEnabled)
                this.tabControl.SelectedItem = this.tabErrors;
        }
        private void MasterInstanceComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (this.DataContext as IDiagnosisViewModelForUi)?.ChangeMaster();
        }

        private void SelectFirstVisibleTab()
        {
            if(tabControl.SelectedItem != null && ((TabItem)tabControl.SelectedItem).IsVisible)
                return;

            foreach(UIElement tabItem in tabControl.Items)
            {
                if(tabItem.IsVisible)
                {
                    tabControl.SelectedItem = tabItem;
                    break;
                }
            }
        }

        private void TabItemIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only a tab turning hidden can leave the selection on an invisible tab, so changes to
            // visible are ignored.
            if (e.NewValue == e.OldValue || (bool)e.NewValue)
                return;

            SelectFirstVisibleTab();
        }

        private void TreeView_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (this.DataContext is IDiagnosisViewModelForUi viewModel)
                viewModel.SelectedItemChange(e.NewValue as EcDeviceInfo);

            SelectFirstVisibleTab();
        }
    }
}
