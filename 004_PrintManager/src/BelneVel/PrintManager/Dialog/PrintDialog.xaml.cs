/*
 * Code-behind for a dialog bound to the print manager view model. It adds Ctrl+F to jump to the
 * search box and Escape to clear it, restyles the inherited dialog frame once it is loaded, and
 * passes the search text to the view model's Filter method.
 */
using BelneVel.Controls.DialogBase;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BelneVel.PrintManager.Dialog
{
    /// <summary>
    /// Interaction logic for PrintDialog.xaml
    /// </summary>
    public partial class PrintDialog : DialogBase
    {
        private readonly PrintManagerComponent viewModel;

        public PrintDialog(PrintManagerComponent viewModel)
        {
            // DataContext is assigned before InitializeComponent, so bindings created from the
            // XAML see the view model from the start.
            DataContext = this.viewModel = viewModel;
            InitializeComponent();
            Loaded += OnLoaded;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Ctrl+F only moves focus. The key event is not marked handled, so it keeps routing.
            if (e.Key == Key.F && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                searchTextBox.Focus();
            }

            // Escape is consumed only when the focused search box holds text. In every other case
            // it passes on unchanged.
            if (e.Key == Key.Escape && searchTextBox.IsFocused && !string.IsNullOrEmpty(searchTextBox.Text))
            {
                searchTextBox.Text = string.Empty;
                e.Handled = true;
            }
        }

        /// <summary>
        /// If the application has no Window style resource, the method returns and the base layout
        /// stays as it is. Otherwise it swaps in the content resource, applies the style, fixes the
        /// height at 250, drops the header and sets the footer margin.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Fixup DialogBase

            if (!(Application.Current?.TryFindResource(typeof(Window)) is Style windowStyle))
                return;

            var content = (ContentControl)FindResource("lanviTixContent");

            Content = content;
            // Apply theme
            Style = windowStyle;
            Height = 250;
            Header = null;
            Footer.Margin = new Thickness(20, 10, 20, 10);
        }

        private void OnSearch(object sender, RoutedEventArgs e)
        {
            viewModel.Filter(searchTextBox.SearchText);
        }
    }
}
