/*
 * Code-behind for a confirmation dialog: the No/Cancel button closes the window without setting
 * DialogResult, the OK/Yes button sets DialogResult to true, which in WPF closes a window shown
 * modally, and loading moves keyboard focus to the button panel.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

using BelneVel.Controls.DialogBase;

namespace BelneVel.UpdateManager.ConfirmationDialogWithCheckbox {
    /// <summary>
    /// Interaction logic for ConfirmationDialogWithCheckbox.xaml
    /// </summary>
    public partial class ConfirmationDialogWithCheckbox : DialogBase {
        public ConfirmationDialogWithCheckbox() {
            InitializeComponent();
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Event handler, parameter is not used", Scope = "member")]
        private void NoCancelButtonClick(object sender, RoutedEventArgs e) {
            // DialogResult stays unset here, so a caller sees a result that is not true.
            Close();
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Event handler, parameter is not used", Scope = "member")]
        private void OkYesButtonClick(object sender, RoutedEventArgs e) {
            DialogResult = true;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Event handler, parameter is not used", Scope = "member")]
        private void OnDialogLoaded(object sender, RoutedEventArgs e) {
            // Focus goes to the buttons so keyboard input starts at them once the window has
            // loaded.
            buttonsPanel.Focus();
        }
    }
}
