// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The host's file dialogs.</summary>
    public partial interface IFileDialogService
    {
        /// <summary>Shows an open dialog; returns the chosen path, or null when cancelled.</summary>
        string OpenFileDialog(string initialDirectory, string fileName, string filter, string defaultExtension);

        /// <summary>Shows a save dialog; returns the chosen path, or null when cancelled.</summary>
        string SaveFileDialog(string initialDirectory, string fileName, string filter, string defaultExtension);
    }
}
