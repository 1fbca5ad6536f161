using System.Windows;

using BelneVel.KrcOnline.CellDefinitionEditor.ViewModel;

namespace BelneVel.KrcOnline.CellDefinitionEditor.View
{
    public partial class InputDialog
    {
        public InputDialog(InputDialogViewModel viewModel)
        {
            // DataContext is set before InitializeComponent so bindings resolve against the view
            // model from the start.
            DataContext = viewModel;
            InitializeComponent();
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Focus and selection wait for Loaded because the text box cannot take focus before it
            // is in the visual tree.
            inputTextBox.Focus();
            inputTextBox.SelectAll();
        }

        // Executed when the OK button is clicked.
        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            // When user clicks OK, dialog result is accepted
            DialogResult = true;
        }
    }
}
