// Stand-in for Windows API Code Pack shell dialogs (not served here; the Windows shell dialog does not exist under Mono): only the members this code calls.
namespace Microsoft.WindowsAPICodePack.Dialogs
{
    /// <summary>How a common file dialog was closed.</summary>
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2,
    }
}
