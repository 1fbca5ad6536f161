/*
 * Shows the online-selection view model in a modal dialog and exposes the chosen node through
 * SelectedDeviceInfo. The constructor gives itself to the view model as View, so a selected device
 * node can end the dialog through Close(bool). While the search box has keyboard focus and holds
 * text, Escape is kept from closing the dialog. OnPreviewKeyDown raises a one-shot flag, and
 * OnDialogClosing clears it and cancels that close. Ctrl+F and the Loaded event move focus into
 * the search box.
 */
#pragma warning disable 1591
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BelneVel.AFApplicationCore;
using BelneVel.Controls.DialogBase;
using BelneVel.KrcOnline.OnlineSelection.ViewModel;
using BelneVel.Controls.ComboBox;


namespace BelneVel.KrcOnline.OnlineSelection.View
{
    /// <summary>
    /// dialog for selecting a robot controlled device from a list.
    /// </summary>
    public partial class OnlineSelectionDialog : DialogBase, IClosableView
    {
        public DeviceInfoViewModel SelectedDeviceInfo
        {
            // This is null when DataContext is not an OnlineSelectionViewModel.
            get { return (ViewModel == null) ? null : ViewModel.SelectedDeviceInfo; }
        }

        /// <summary>
        /// The flag is set only by OnPreviewKeyDown and is cleared by the first Closing event that
        /// follows, so it cancels exactly one close.
        /// </summary>
        private bool suppressNextClose;

        public OnlineSelectionDialog(OnlineSelectionViewModel viewmodel)
        {
            InitializeComponent();

            Title = TheApplication.EmbeddingApplication ?? TheApplication.ProductName;
            // DeviceInfoViewModel.Selected calls View.Close(true) through this reference.
            viewmodel.View = this;
            DataContext = viewmodel;

            PreviewKeyDown += OnPreviewKeyDown;
            Closing += OnDialogClosing;
            Loaded += OnDialogLoaded;

            // Add background brush of view from application for an even background-layout
            Brush bg = System.Windows.Application.Current?.TryFindResource("ThemeBgBrush") as Brush;
            if (bg != null)
            {
                selectionView.Background = bg;
            }
        }

        public void Close(bool result)
        {
            // Setting DialogResult on the modal window closes it, which raises Closing, so the
            // suppress flag still applies here.
            DialogResult = result;
        }

        public OnlineSelectionViewModel ViewModel
        {
            get { return DataContext as OnlineSelectionViewModel; }
            set { this.DataContext = value; }
        }

        private void OnDialogClosing(object sender, CancelEventArgs e)
        {
            if (suppressNextClose)
            {
                suppressNextClose = false;
                e.Cancel = true;
            }
        }

        private void OnDialogLoaded(object sender, RoutedEventArgs e)
        {
            selectionView.controllerFilterBar.SearchComboBox.FocusSeachBox();
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            SearchComboBox searchBox = selectionView.controllerFilterBar.SearchComboBox;

            // The preview event sees Escape before the search box does. The flag is set only when
            // the search box holds text and has focus.
            if (e.Key == Key.Escape && searchBox.Text.Length > 0 && searchBox.IsKeyboardFocusWithin)
            {
                suppressNextClose = true;
            }

            // Only the left Ctrl key is checked, so Right Ctrl+F does nothing here.
            if (e.Key == Key.F && Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                searchBox.FocusSeachBox();
            }
        }
    }
}
