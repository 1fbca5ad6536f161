// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>The host's open and save file dialogs.</summary>
    public interface IFileDialogService
    {
        /// <summary>The chosen file, or null when the dialog was cancelled.</summary>
        string OpenFileDialog(string initialDirectory, string initialFileName, string filter, string defaultExtension);

        /// <summary>The chosen file, or null when the dialog was cancelled.</summary>
        string SaveFileDialog(string initialDirectory, string initialFileName, string filter, string defaultExtension);
    }
}
