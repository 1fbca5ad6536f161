namespace BelneVel.BrisaLio.OptionPackages.Views.Controls
{
    /// <summary>
    /// Handler signature for rename events raised by the edit text box control.
    /// </summary>
    public delegate void EditTextBoxRenameEventHandler(object sender, EditTextBoxRenameEventArgs e);

    /// <summary>
    /// Text of the edit text box before and after a rename.
    /// </summary>
    public class EditTextBoxRenameEventArgs : System.EventArgs
    {
        public EditTextBoxRenameEventArgs(string oldText, string newText)
        {
            this.OldText = oldText;
            this.NewText = newText;
        }

        public string OldText { get; }

        public string NewText { get; }
    }
}
