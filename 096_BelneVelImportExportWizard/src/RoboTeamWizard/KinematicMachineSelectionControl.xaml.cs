/*
 * Code-behind for a WPF control that edits one machine entry through a
 * KinematicMachineSelectionModel DataContext. It selects the name text on focus and grabs focus
 * once, on the first text change. It commits a text box binding on Return and asks the model to
 * delete the entry.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelneVel.ImportExportWizard.RoboTeamWizard.Model;

namespace BelneVel.ImportExportWizard.RoboTeamWizard
{
    /// <summary>
    /// Interaction logic for KinematicMachineSelectionControl.xaml
    /// </summary>
    public partial class KinematicMachineSelectionControl : UserControl
    {
        public KinematicMachineSelectionControl()
        {
            InitializeComponent();

            nameTextBox.TextChanged += nameTextBox_TextChanged;
            nameTextBox.GotKeyboardFocus += nameTextBox_GotKeyboardFocus;
        }

        private void nameTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            nameTextBox.SelectAll();
        }

        /// <summary>
        /// this is needed because of binding bug, which prevents starting with two ':'
        /// uses event TextChanged to repair
        /// </summary>
        private void nameTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Detaching first makes this run only for the first text change. Moving focus then
            // raises GotKeyboardFocus, which selects the whole text.
            nameTextBox.TextChanged -= nameTextBox_TextChanged;
            Keyboard.Focus(nameTextBox);
        }

        private void DeleteButton_OnClick(object sender, RoutedEventArgs e)
        {
            // If the DataContext is missing or of another type, the click does nothing.
            KinematicMachineSelectionModel model = DataContext as KinematicMachineSelectionModel;

            if (model != null)
            {
                model.Delete();
            }
        }

        private void UIElement_OnKeyUp(object sender, KeyEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                if (e.Key == Key.Return)
                {
                    // On Return the typed text is pushed to the bound source at once, without
                    // waiting for the binding's own update trigger. Other keys, and text boxes
                    // without a Text binding, are ignored.
                    var bindingExpression = textBox.GetBindingExpression(TextBox.TextProperty);
                    if (bindingExpression != null)
                    {
                        bindingExpression.UpdateSource();
                    }
                }
            }
        }
    }
}
