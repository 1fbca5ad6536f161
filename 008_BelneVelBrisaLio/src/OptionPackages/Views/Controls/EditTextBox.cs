namespace BelneVel.BrisaLio.OptionPackages.Views.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Text box for renaming in place: the text it had when it got the focus is the old name;
    /// Enter or leaving the box ends the edit and raises <see cref="Rename"/> and runs
    /// <see cref="RenameCommand"/> with the old and the new text; Escape puts the old text back.
    /// </summary>
    public class EditTextBox : TextBox
    {
        public static readonly DependencyProperty RenameCommandProperty =
            DependencyProperty.Register(nameof(RenameCommand), typeof(ICommand), typeof(EditTextBox));

        private string oldText;

        public event EditTextBoxRenameEventHandler Rename;

        /// <summary>
        /// Gets or sets the command run with an <see cref="EditTextBoxRenameEventArgs"/> when an edit ends.
        /// </summary>
        public ICommand RenameCommand
        {
            get => (ICommand)this.GetValue(RenameCommandProperty);
            set => this.SetValue(RenameCommandProperty, value);
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            this.oldText = this.Text;
            this.SelectAll();
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            this.EndEdit();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.EndEdit();
                e.Handled = true;
                return;
            }

            if (e.Key == Key.Escape)
            {
                this.Text = this.oldText;
                this.EndEdit();
                e.Handled = true;
                return;
            }

            base.OnKeyDown(e);
        }

        private void EndEdit()
        {
            if (this.oldText == null)
            {
                return;
            }

            var args = new EditTextBoxRenameEventArgs(this.oldText, this.Text);
            this.oldText = null;
            this.Rename?.Invoke(this, args);
            if (this.RenameCommand?.CanExecute(args) == true)
            {
                this.RenameCommand.Execute(args);
            }
        }
    }
}
