// Stand-in for the Syncfusion WinForms base library (commercial, not served here): only the members this code calls.
namespace Syncfusion.Windows.Forms
{
    /// <summary>Styles of the <see cref="FolderBrowser"/>.</summary>
    [System.Flags]
    public enum FolderBrowserStyles
    {
        None = 0,
        NewDialogStyle = 0x40
    }
}
