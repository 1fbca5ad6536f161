using System.Drawing;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Controls;

namespace BelneVel.UpdateManager.ConfirmationDialogWithCheckbox
{
    /// <summary>
    /// The view model of the confirmation dialog with checkbox.
    /// </summary>
    public class ConfirmationDialogWithCheckboxViewModel
    {
        /// <summary>
        /// Creates a new instance of the <see cref="ConfirmationDialogWithCheckboxViewModel"/>.
        /// </summary>
        /// <param name="caption">The window caption.</param>
        /// <param name="messageText">The message text.</param>
        /// <param name="checkboxText">The text of an optional checkbox.</param>
        public ConfirmationDialogWithCheckboxViewModel(string caption, string messageText, string checkboxText)
        {
            Caption = caption;
            MessageText = messageText;
            CheckboxText = checkboxText;
            YesButtonText = BelneVel.Controls.Properties.Resources.Yes;
            NoButtonText = BelneVel.Controls.Properties.Resources.No;
            // Cancel is the default for closing the window by other means; only the Yes and No
            // commands overwrite it.
            Result = MessageBoxResult.Cancel;
            Image = SystemIcons.Question.ToImageSource();
            // The checkbox always starts unchecked; two-way binding from the view updates it while
            // the dialog is open.
            IsCheckboxChecked = false;
        }

        /// <summary>
        /// Gets the window caption.
        /// </summary>
        public string Caption { get; }

        /// <summary>
        /// Gets the text of the checkbox.
        /// </summary>
        public string CheckboxText { get; }

        /// <summary>
        /// Gets the question icon.
        /// </summary>
        public ImageSource Image { get; }

        /// <summary>
        /// Gets if the checkbox is checked.
        /// </summary>
        public bool IsCheckboxChecked { get; set; }

        /// <summary>
        /// Gets the message text.
        /// </summary>
        public string MessageText { get; }

        /// <summary>
        /// Gets the Text of the cancel button.
        /// </summary>
        public string NoButtonText { get; }

        private ICommand noCommand;
        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        public ICommand NoCommand
        {
            get {
                // Created lazily on first access and cached, so the binding always gets the same
                // command instance.
                return noCommand ?? (noCommand = new RelayCommand(param => {
                    // The No button also closes the window through its click handler without
                    // setting DialogResult; this value is the only record of the choice.
                    Result = MessageBoxResult.No;
                }));
            }
        }

        /// <summary>
        /// Gets the Result of the dialog.
        /// </summary>
        public MessageBoxResult Result { get; private set; }

        /// <summary>
        /// Gets the Text of the OK button.
        /// </summary>
        public string YesButtonText { get; }

        private ICommand yesCommand;
        /// <summary>
        /// Gets the OK command.
        /// </summary>
        public ICommand YesCommand
        {
            get { 
               // The Yes button's click handler sets DialogResult to true, which closes the dialog
               // after this command has stored Yes.
               return yesCommand ?? (yesCommand = new RelayCommand(param => {
                    Result = MessageBoxResult.Yes;
                }));
            }
        }
    }
}
