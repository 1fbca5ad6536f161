namespace BelneVel.BrisaLio.OptionPackages.Views.Controls
{
    /// <summary>
    /// Handler signature for rename events raised by the edit text box control.
    /// </summary>
    public delegate void EditTextBoxRenameEventHandler(object sender, EditTextBoxRenameEventArgs e);
}
